/*
 * Wraps one native object that returns, as a CoreStringWrapper, the time zone ID kept from the old
 * model during a model update.
 */
namespace SodaCoreWrapper
{
    /// <summary>モデル更新のあいだ、古いモデルのタイムゾーンを保ちます。</summary>
    public class TempTzMaintainerWrapper : SodaIFWrapper
    {
        internal unsafe TempTzMaintainerWrapper(sodacore.TempTzMaintainer_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>古いモデルのタイムゾーン ID。</summary>
        public unsafe CoreStringWrapper GetTempTz()
        {
            return CoreStringWrapper.FromString(IF<sodacore.TempTzMaintainer_i>()->GetTempTz());
        }
    }
}
