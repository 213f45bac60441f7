/*
 * Holds menu buttons in a list that accepts only objects whose exact type is WobbleMenuButton, and
 * disposes each button as it is removed.
 */
namespace Wobble.Mobile {
    using System;
    using System.Collections;
    using System.Linq;
    using System.Windows.Forms;

    internal class WobbleMenuButtons : CollectionBase {
        /// <summary>
        /// The buttons' places in WobbleMenu.buttonNames. The menu toggle, last, is
        /// WobbleMenu.MenuButton.
        /// </summary>
        public const int CloseApp = 0;
        public const int LoadImage = 1;
        public const int AddWobblie = 2;
        public const int RemoveTarget = 3;
        public const int ToggleWobbling = 4;
        public const int OpenFavorites = 5;
        public const int ConfigSettings = 6;
        public const int ConfigDeveloperInfo = 7;

        /// <summary>
        /// An index outside 0 to Count-1 throws ArgumentOutOfRangeException from the inner list.
        /// </summary>
        public WobbleMenuButton this[int index] {
            get {
                return ((WobbleMenuButton)(this.List[index]));
            }
            set {
                this.List[index] = value;
            }
        }

        /// <summary>
        /// Returns the button's new position, which equals Count before the call.
        /// </summary>
        public int Add(WobbleMenuButton value) {
            return this.List.Add(value);
        }

        public int IndexOf(WobbleMenuButton value) {
            return this.List.IndexOf(value);
        }

        public void Insert(int index, WobbleMenuButton value) {
            this.List.Insert(index, value);
        }

        /// <summary>
        /// A button not in the list makes this throw ArgumentException; a found one is disposed
        /// through OnRemove.
        /// </summary>
        public void Remove(WobbleMenuButton value) {
            this.List.Remove(value);
        }

        public bool Contains(WobbleMenuButton value) {
            return (this.List.Contains(value));
        }

        protected override void OnInsert(int index, Object value) {
        }

        /// <summary>
        /// After removal the button is disposed, so callers must not use it again; replacing a
        /// button through the indexer does not dispose the old one.
        /// </summary>
        protected override void OnRemove(int index, Object value) {
            if (value != null) {
                ((WobbleMenuButton)value).Dispose();
            }
        }

        protected override void OnSet(int index, Object oldValue, Object newValue) {
        }

        protected override void OnValidate(Object value) {
            // Comparing exact types rejects subclasses of WobbleMenuButton as well as unrelated
            // types.
            if (value.GetType() != System.Type.GetType("Wobble.Mobile.WobbleMenuButton")) {
                throw new ArgumentException("value must be of type Wobble.Mobile.WobbleMenuButton.", "value");
            }
        }
    }

}
