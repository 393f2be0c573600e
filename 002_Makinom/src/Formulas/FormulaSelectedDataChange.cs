/*
 * Applies one add, remove, set or clear operation to the local or global data chosen by
 * selectedData. Change(data, call, first) resolves the handlers for the call and forwards the data
 * to each non-null one under the evaluated key. It then hands the handler list back to the pool.
 * The first flag lets a caller feed several values in a row so that only the first call of a Set
 * replaces what the key holds.
 */
using System;
using System.Collections.Generic;

namespace Makinom.Formulas
{
    /// <summary>
    /// Changes the local or global data.
    /// </summary>
    public class FormulaSelectedDataChange : BaseData
    {
        public FormulaSelectedData selectedData = new FormulaSelectedData();
        [EditorHelp("Change Type", "Select how the local/global data will be changed:\n- Add: The data will be added to the data key.\n- Remove: The data will be removed from the data key.\n- Set: All current data of the data key will be removed before adding the new data.\n- Clear: All current data of the data key will be removed.")]
        public ListChangeType changeType = ListChangeType.Add;

        public FormulaSelectedDataChange() { }


        public bool IsClear
        {
            get
            {
                return ListChangeType.Clear == changeType;
            }
        }

        public void Change(object data, FormulaCall call, bool first)
        {
            List<SelectedDataHandler> dataHandlers = selectedData.GetHandlers(call);
            for (int i = 0; i < dataHandlers.Count; i++)
            {
                if (dataHandlers[i] != null)
                {
                    Change(dataHandlers[i], data, call, first);
                }
            }
            // The list goes back to the pool here, so it must not be kept or read after this call.
            Maki.Pooling.SelectedDataHandlerLists.Add(dataHandlers);
        }

        private void Change(SelectedDataHandler dataHandler, object data, FormulaCall call, bool first)
        {
            if (ListChangeType.Clear == changeType)
            {
                // Clear still forwards the data argument; the key formula is evaluated anew for
                // each handler.
                dataHandler.Change(this.selectedData.key.GetValue(call), data, changeType);
            }
            else if (ListChangeType.Set == changeType && !first)
            {
                // Set with first false becomes Add: e.g. three values passed with first true,
                // false, false leave exactly those three entries under the key.
                dataHandler.Change(this.selectedData.key.GetValue(call), data, ListChangeType.Add);
            }
            else
            {
                dataHandler.Change(this.selectedData.key.GetValue(call), data, changeType);
            }
        }

        public override string ToString()
        {
            return selectedData.ToString() + " " + changeType.ToString();
        }
    }
}
