// Stand-in for the native SodaCore engine: custom-mode plugin controls.
using System;
using System.Collections.Generic;
using sodacore.Engine;

namespace sodacore
{
    public unsafe partial struct PluginControl_i
    {
        private PluginControl O => (PluginControl)Native.Target(self);
        public PluginControl Object => O;
        public int GetKind() => (int)O.Kind;
        public CoreString_i* GetTitle() => Native.New<CoreString_i>(new StringValue(O.Title));
        public CoreString_i* GetUnit() => Native.New<CoreString_i>(new StringValue(O.Unit));
        public CoreStringImmutableList_i* GetItems() => Native.New<CoreStringImmutableList_i>(new List<string>(O.Items));
        public int GetSelectedIndex() => O.SelectedIndex;

        public int SetSelectedIndex(int index)
        {
            if (index < -1 || index >= O.Items.Count)
            {
                return ErrorInfo.Fail(new EngineException(ResultCodes.E_OUTOFRANGE, "The index is out of range."));
            }
            O.SelectedIndex = index;
            O.NotifyChanged();
            return ResultCodes.S_OK;
        }

        public int GetItemCount() => O.Children.Count;
        public PluginControl_i* GetItem(int index) => Native.New<PluginControl_i>(O.Children[index]);
    }
}
