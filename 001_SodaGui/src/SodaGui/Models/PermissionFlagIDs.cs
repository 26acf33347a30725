namespace SodaGui.Models
{
    /// <summary>
    /// ライセンスの権限フラグ (FeatureInfo.HasLicensedPermission に渡す値。LicenseLevelType のビット)
    /// </summary>
    public enum PermissionFlagIDs : uint
    {
        MLRS_TRAINING_WITH_DATASET = 24u,   // データセット作成・データセットからの学習 (Full2License のみ)
    }
}
