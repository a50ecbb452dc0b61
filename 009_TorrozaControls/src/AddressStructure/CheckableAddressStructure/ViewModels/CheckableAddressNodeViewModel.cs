/*
 * A tree node for an address level, such as a group, street, staircase, building or local, holding
 * a three-state check and the number of checked measurement points below it. A direct check pushes
 * the state down through SetSofyChecked, then RefreshCheckedCount recomputes this node from its
 * children and walks up to the root. The soft path is batched instead. Each leaf notifies its
 * parent through RefreshSoftCheckedCount, and a parent recomputes and passes the call upward only
 * after it has heard from as many children as it has.
 */
using System.Linq;
using Torroza.Assets.Languages;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeBase;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeChecked;
using Torroza.Controls.AddressStructure.AddressStructureBase.ViewModels;
using Torroza.Models.Routes;

namespace Torroza.Controls.AddressStructure.CheckableAddressStructure.ViewModels
{
    public class CheckableAddressNodeViewModel : AddressNodeViewModelBase, ICheckable
    {
        #region Properties

        private bool? _isChecked = false;
        public bool? IsChecked
        {
            get => _isChecked;
            set
            {
                if (_isChecked.Equals(value))
                    return;
                // Assigning null stores false; the null state is set only by the refresh methods
                // and by SetSofyChecked.
                _isChecked = value == true;
                // OnIsChecked runs before the change notification, and it raises that notification
                // itself and refreshes the counts.
                OnIsChecked();
                RaisePropertyChanged(nameof(IsChecked));
            }
        }

        /// <summary>
        /// True while OnIsChecked pushes a state into the children. Their RefreshSoftCheckedCount
        /// calls on this node are ignored, and one RefreshCheckedCount runs at the end instead.
        /// </summary>
        private bool _isInitializeChecked;

        private int _checkedMeasurePointsCount;

        public int CheckedMeasurePointsCount
        {
            get => _checkedMeasurePointsCount;
            set
            {
                _checkedMeasurePointsCount = value;
                RaisePropertyChanged(nameof(CheckedMeasurePointsCount));
            }
        }

        #endregion

        public CheckableAddressNodeViewModel(TreeStructureBase treeStructure, IAddressNode addressNode) : base(treeStructure, addressNode) { }

        protected override string GetDisplayName()
        {
            if (Node == null)
                return string.Empty;

            if (Node.Type == AddressNodeTypes.Local)
                return $"{LanguageManager.String("Local")}: {Node.Name} ";

            if (Node.Type == AddressNodeTypes.Building)
                return $"{LanguageManager.String("Building")}: {Node.Name} ";

            var type = Node.Type == AddressNodeTypes.Group ? LanguageManager.String("Group") : Node.Type == AddressNodeTypes.Street ? LanguageManager.String("Street") : Node.Type == AddressNodeTypes.Staircase ? LanguageManager.String("Staircase") : string.Empty;

            if (Node.Type == AddressNodeTypes.Group || Node.Type == AddressNodeTypes.Street || Node.Type == AddressNodeTypes.Staircase)
                return $"{type}: {Node.Name}";

            return Node.Name;
        }

        protected override void OnDeleteEntity() { }

        /// <summary>
        /// The number of RefreshSoftCheckedCount calls received from children since the last reset.
        /// </summary>
        private int _refreshSoftCheckedCountRequest;

        /// <summary>
        /// All children true gives true, all false gives false, and anything else, including a null
        /// child, gives null. A node with no children keeps its own state with a count of zero. The result
        /// then bubbles up to the root.
        /// </summary>
        public void RefreshCheckedCount()
        {
            CheckedMeasurePointsCount = Childrens.OfType<ICheckable>().Sum(s => s.CheckedMeasurePointsCount);

            if (!Childrens.OfType<ICheckable>().Any())
            {
                // Without checkable children the node keeps its own state.
            }
            else if (Childrens.OfType<ICheckable>().All(e => e.IsChecked.HasValue && e.IsChecked.Value))
                _isChecked = true;
            else if (Childrens.OfType<ICheckable>().All(e => e.IsChecked.HasValue && !e.IsChecked.Value))
                _isChecked = false;
            else
                _isChecked = null;
            RaisePropertyChanged(nameof(IsChecked));

            (Parent as ICheckable)?.RefreshCheckedCount();
        }

        public void SetSofyChecked(bool? isChecked)
        {
            // The tally is reset first, so the notifications raised by the children in the loop
            // below start a fresh count.
            _refreshSoftCheckedCountRequest = 0;
            Childrens.OfType<ICheckable>().ToList().ForEach(e => e.SetSofyChecked(isChecked));
            // After the children are set, the node takes the given state directly, replacing
            // whatever the batched recompute produced for it.
            _isChecked = isChecked;
            RaisePropertyChanged(nameof(IsChecked));
        }

        public void RefreshSoftCheckedCount()
        {
            if (_isInitializeChecked)
                return;
            // With three children, the first two calls only raise the tally to 1 and 2. The third
            // reaches 3, resets it, recomputes and notifies the parent. The target is
            // Childrens.Count, which includes any children that are not checkable.
            _refreshSoftCheckedCountRequest++;
            if (_refreshSoftCheckedCountRequest < Childrens.Count)
                return;
            _refreshSoftCheckedCountRequest = 0;
            CheckedMeasurePointsCount = Childrens.OfType<ICheckable>().Sum(s => s.CheckedMeasurePointsCount);

            if (Childrens.OfType<ICheckable>().All(e => e.IsChecked.HasValue && e.IsChecked.Value))
                _isChecked = true;
            else if (Childrens.OfType<ICheckable>().All(e => e.IsChecked.HasValue && !e.IsChecked.Value))
                _isChecked = false;
            else
                _isChecked = null;
            RaisePropertyChanged(nameof(IsChecked));

            (Parent as ICheckable)?.RefreshSoftCheckedCount();
        }

        private void OnIsChecked()
        {
            _isInitializeChecked = true;
            var val = IsChecked;
            Childrens.OfType<ICheckable>().ToList().ForEach(e => e.SetSofyChecked(val));
            _isInitializeChecked = false;
            _isChecked = val;
            RaisePropertyChanged(nameof(IsChecked));

            // A single recompute from the final children states, which also carries the change up
            // to the root.
            RefreshCheckedCount();
        }
    }
}
