/*
 * A tree view model for the checkable address structure. SetModels stores the available points,
 * the preselected points and the optional address nodes, then reloads. The reload builds node view
 * models through GetAllRequiredNodes and GetAllOptionalNodes. Afterwards the preselected points
 * are checked through the batched soft path, extra refresh passes settle the parent states, and
 * handlers on the root nodes keep the overall count and the remembered selection current.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeBase;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeChecked;
using Torroza.Controls.AddressStructure.AddressStructureBase.ViewModels;
using Torroza.Models.Routes;

namespace Torroza.Controls.AddressStructure.CheckableAddressStructure.ViewModels
{
    public sealed class CheckableAddressStructureViewModel : AddressStructureViewModelBase, ICheckableTreeStructure
    {
        #region Properties
        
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

        public CheckableAddressStructureViewModel() : base(true) { }

        #region Methods overrides

        protected override void RaiseAllCanExecuteChanged() { }

        #endregion

        /// <summary>
        /// Only nodes checked true are counted, and the result is copied to an array, so it does
        /// not follow later checks.
        /// </summary>
        public IEnumerable<IMeasurementPoint> GetCheckedMeasurementPoints() => AllNodes
            .OfType<CheckableMeasurementPointNodeViewModel>()
            .Where(mpvm => mpvm.IsChecked.HasValue && mpvm.IsChecked.Value)
            .Select(s => s.Node)
            .ToArray();

        protected override IEnumerable<TreeNodeBase> GetAllRequiredNodes()
        {
            // A null array, as before SetModels is called, yields no nodes.
            if (_requiredNodes != null)
                return _requiredNodes.Select((IMeasurementPoint s) => new CheckableMeasurementPointNodeViewModel(this, s)).ToArray();
            return Array.Empty<CheckableMeasurementPointNodeViewModel>();
        }

        protected override IEnumerable<TreeNodeBase> GetAllOptionalNodes()
        {
            if (_optionalNodes != null)
                return _optionalNodes.Select((IAddressNode s) => new CheckableAddressNodeViewModel(this, s)).ToArray();
            return Array.Empty<CheckableAddressNodeViewModel>();
        }
        
        private void SetSelectedMeasurementPoint(IMeasurementPoint[] selectedMeasurementPoint)
        {
            if (selectedMeasurementPoint == null)
                return;
            // Matching uses Contains, so the points' own equality decides which nodes get checked.
            // The filtered nodes are copied to an array before any state changes.
            foreach (var mp in AllNodes.OfType<CheckableMeasurementPointNodeViewModel>().Where(e => selectedMeasurementPoint.Contains(e.Node)).ToArray())
            {
                mp.SetSofyChecked(true);
            }
        }

        /// <summary>
        /// These are set by SetModels and read during each reload. _selected is also rewritten
        /// whenever a root's check or count changes.
        /// </summary>
        private IMeasurementPoint[] _requiredNodes;
        private IAddressNode[] _optionalNodes;
        private IMeasurementPoint[] _selected;
        public void SetModels(IMeasurementPoint[] available, IMeasurementPoint[] selected, IAddressNode[] optional)
        {
            _requiredNodes = available;
            _optionalNodes = optional;
            _selected = selected;
            ReloadCollection();
        }

        public override void OnReloadingCollection()
        {
            foreach (var rootNode in RootNodes)
            {
                // Handlers are removed from the old roots before the collection is cleaned up.
                rootNode.PropertyChanged -= RootNode_PropertyChanged;
            }
            CleanupCollection(false);
            base.OnReloadingCollection();
        }

        public override void OnReloadedCollection()
        {
            base.OnReloadedCollection();
            foreach (var rootNode in RootNodes)
            {
                // Removing the handler first keeps a root from being subscribed twice.
                rootNode.PropertyChanged -= RootNode_PropertyChanged;
                rootNode.PropertyChanged += RootNode_PropertyChanged;
            }
            SetSelectedMeasurementPoint(_selected);
            // Checked nodes that have an unchecked sibling, and every indeterminate node, get a
            // full RefreshCheckedCount so that their ancestors are recomputed from the final child
            // states. The roots are refreshed last.
            AllNodes.OfType<ICheckable>()
                .Where(e => e.IsChecked == true && e is TreeNodeBase && ((TreeNodeBase)e).Parent != null && ((TreeNodeBase)e).Parent.Childrens.OfType<ICheckable>().Any(a => a.IsChecked == false))
                .ToList()
                .ForEach(e => e.RefreshCheckedCount());
            AllNodes
                .OfType<ICheckable>()
                .Where(e => e.IsChecked == null)
                .ToList().ForEach(e => e.RefreshCheckedCount());
            RootNodes.OfType<ICheckable>().ToList().ForEach(e => e.RefreshCheckedCount());
        }

        private void RootNode_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CheckedMeasurePointsCount) || e.PropertyName == nameof(ICheckable.IsChecked))
            {
                CheckedMeasurePointsCount = RootNodes.OfType<ICheckable>().Sum(s => s.CheckedMeasurePointsCount);
                // Storing the current checks means a later reload that does not go through
                // SetModels restores them.
                _selected = GetCheckedMeasurementPoints().ToArray();
            }
        }
    }
}
