/*
 * History entry whose identity is its index and change date; UserName and Reason are carried but
 * play no part in equality.
 */
using System;
using Welletec.Pilot.VisualElements.Tools;

namespace Welletec.Pilot.LoodsmanViewer.History
{
    public class HistoryItem : PropertyChangedBase
    {
        public string UserName { get; set; }
        public string Reason { get; set; }
        public int Index { get; set; }
        public DateTime ChangeDate { get; set; }

        /// <summary>
        /// Anything that is not a HistoryItem, including null, compares unequal; two entries match
        /// when both Index and ChangeDate agree.
        /// </summary>
        public override bool Equals(object obj)
        {
            var item = obj as HistoryItem;
            if (item == null)
                return false;

            return item.Index == Index && item.ChangeDate == ChangeDate;
        }

        public override int GetHashCode()
        {
            // Built from the same two fields as Equals, so equal items hash alike.
            return Index + ChangeDate.GetHashCode();
        }
    }
}
