/*
 * Gives the text-box, radio-button and grid wrappers init and term members with empty bodies that
 * hide the inherited ones with new. Calls through a base-typed reference still reach the base
 * members.
 */
namespace SodaCoreWrapper
{
    public partial class ProcessTextBoxWrapper
    {
        internal new void init()
        {
        }

        internal new void term(bool fromDestruct)
        {
        }
    }

    public partial class ProcessRadioButtonWrapper
    {
        internal new void init()
        {
        }

        internal new void term(bool fromDestruct)
        {
        }
    }

    public partial class ProcessGridWrapper
    {
        internal new void init()
        {
        }

        internal new void term(bool fromDestruct)
        {
        }
    }
}
