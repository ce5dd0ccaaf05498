using System;

namespace FirewallToolkit.ViewModels
{
    /// <summary>
    /// Represents a single action in a history action table.
    /// Kept as a lightweight ObservableObject for simple ObservableCollection binding.
    /// </summary>
    public partial class HistoryActionItem : CommunityToolkit.Mvvm.ComponentModel.ObservableObject
    {
        // =====================================================================
        // Observable Properties
        // =====================================================================
        private readonly int _actionId;

        /// <summary>Sort index for grid display.</summary>
        [CommunityToolkit.Mvvm.ComponentModel.ObservablePropertyAttribute]
        private int _sortIndex;

        // =====================================================================
        // Immutable Display Properties
        // =====================================================================
        private readonly string _internalId = Guid.Empty.ToString();

        /// <summary>The sequential action id.</summary>
        public int ActionId
        {
            get
            {
                return _actionId;
            }
            // Settable only in an object initializer, so no change notification is needed. Only
            // SortIndex raises PropertyChanged for the grid.
            init
            {
                _actionId = value;
            }
        }

        /// <summary>
        /// Like _internalId, this defaults to non-null text, so an item built without an
        /// initializer still binds a string rather than null.
        /// </summary>
        private readonly string _actionDate = Guid.Empty.ToString();

        /// <summary>Identifier for this action.</summary>
        public string InternalId
        {
            get
            {
                return _internalId;
            }
            // An initializer may assign null here, which overrides the non-null default.
            init
            {
                _internalId = value;
            }
        }

        /// <summary>Date of the action as display text.</summary>
        public string ActionDate
        {
            get
            {
                return _actionDate;
            }
            // Kept as preformatted text, so sorting by this column is by text, not by date.
            init
            {
                _actionDate = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HistoryActionItem"/> class.
        /// </summary>
        public HistoryActionItem()
        {
        }
    }
}
