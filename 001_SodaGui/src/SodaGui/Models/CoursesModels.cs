/*
 * Identifies each dialog page that can be shown during loading, one member per page, with None
 * meaning no page transition.
 */
using System.Windows.Controls;

using SodaCoreWrapper;
using SodaGui.Properties;

using Path = System.IO.Path;

namespace SodaGui.Models
{
    /// <summary>
    /// Dialogページ(ビュー)の種類を一意に決める識別子
    /// </summary>
    public enum LoadDialogProgressState
    {
        NotLicense,      // ライセンスが未認証なのでメールで申請する
        LogRegistryChange,        // ログポリシーをステップ5登録する
        AutoUpdateRegistryChange,       // 自動更新ポリシーを変更して登録する
        DocumentExtractError,       // ドキュメントを展開したときにエラーが発生した
        Document,       // 総合ドキュメント学習ポップアップ
        NoASCiiContain,        // 使用しているユーザー名にASCIIコードでないものがあるため、ドキュメント展開ができない
        ManualPopup,       // Manual演習(Qlik)ポップアップ
        InternalLicensePopup,      // InternalLicense入力ポップアップ
        InternalQuestionnairePopup,      // 内製配布アンケートポップアップ
        Introduction,      // Introductionの表示要求がある
        InsightPromotionPopup,      // データインサイトプロモーションポップアップ
        /// <summary>
        /// None is declared last, so its value is 11. A default LoadDialogProgressState is
        /// therefore NotLicense, not None.
        /// </summary>
        None,        // Nonは遷移無し
    }
}
