/*
 * Reads and updates a model's learning settings through the native LearningConfigInfo_i interface:
 * the cross-validation flag and fold count are read, and the time zone ID is written.
 */
namespace SodaCoreWrapper
{
    /// <summary>学習設定 (交差検証の有無と分割数, モデルのタイムゾーン) です。</summary>
    public class LearningConfigInfoWrapper : SodaIFWrapper
    {
        internal unsafe LearningConfigInfoWrapper(sodacore.LearningConfigInfo_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>交差検証をするか。</summary>
        public unsafe bool IsDoCV()
        {
            return IF<sodacore.LearningConfigInfo_i>()->IsDoCV();
        }

        /// <summary>交差検証の分割数 (しないときは 1)。</summary>
        public unsafe int GetKFold()
        {
            return IF<sodacore.LearningConfigInfo_i>()->GetKFold();
        }

        public unsafe void SetModelTimeZoneID(CoreStringWrapper timeZoneId)
        {
            // A null timeZoneId passes a null string through the null-conditional call.
            IF<sodacore.LearningConfigInfo_i>()->SetModelTimeZoneID(timeZoneId?.GetStr());
        }
    }
}
