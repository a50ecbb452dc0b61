/*
 * Filters a list of measurement points by measured quantity and device type and offers the
 * matching points as radio numbers to choose from. The constructor stores the points sorted by
 * radio number. LoadData must run before any filter is set, because it builds the translated name
 * dictionaries and the grouped lists that DeviceTypes and GenerateRadioNumbersList read. Setting
 * either filter runs a handler that may clear selections that no longer fit, drops the cached
 * radio number list and raises notifications so bindings query DeviceTypes and RadioNumbers again.
 * Setting the radio number adds a validation error when it is null and removes it otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using AT.Models.Devices;
using Torroza.Assets.Languages;
using Torroza.Controls.Mvvm;
using Torroza.Database.Local;
using Torroza.Models.Routes;
using GalaSoft.MvvmLight.Command;

namespace Torroza.Controls.SearchPanel.ViewModels
{
    public class SearchWindowViewModel : ValidateViewModelBase
    {
        public delegate void BusyIndicatorArgs(bool isBusy);
        /// <summary>
        /// LoadData raises this with true before building its dictionaries and with false
        /// afterwards, only when a handler is attached.
        /// </summary>
        public event BusyIndicatorArgs OnShowProgressChanged;

        #region Fields

        /// <summary>
        /// Filled by InitializeDictionaries; each group keeps the radio number order, and
        /// GenerateRadioNumbersList picks one group by its key.
        /// </summary>
        private List<IGrouping<Types, IMeasurementPoint>> _pointsToSearchGrouppedByDeviceType;
        private List<IGrouping<MeasuredValue, IMeasurementPoint>> _pointsToSearchGrouppedByMeasuredQuantity;
        private List<IMeasurementPoint> _pointsToSearch; 
        private Dictionary<MeasuredValue, string> _measuredQuantities; 
        private MeasuredValue? _selectedMeasuredQuantity; 
        private Dictionary<Types, string> _allDeviceTypes; 
        private Types? _selectedDeviceType; 
        
        /// <summary>
        /// Cached result of GenerateRadioNumbersList; setting it to null makes the next read of
        /// RadioNumbers rebuild it from the current filters.
        /// </summary>
        private List<IMeasurementPoint> _radioNumbers;
        private IMeasurementPoint _selectedRadioNumber;

        private RelayCommand _deleteSelectedMeasuredQuantity; 
        private RelayCommand _deleteSelectedDeviceType; 

        #endregion Fields

        #region Properties

        public Dictionary<MeasuredValue, string> MeasuredQuantities 
        {
            get { 
                return _measuredQuantities;
            }
            set {
                _measuredQuantities = value;
                RaisePropertyChanged( () => MeasuredQuantities );
            }
        }

        public MeasuredValue? SelectedMeasuredQuantity 
        {
            get { 
                return _selectedMeasuredQuantity;
            }
            set {
                _selectedMeasuredQuantity = value;
                OnSelectedMeasuredQuantitychanged();
                RaisePropertyChanged( () => SelectedMeasuredQuantity );
            }
        }

        /// <summary>
        /// With no quantity selected, returns every device type found in the points. Otherwise it
        /// builds a new dictionary on each read, holding only the types that
        /// Helper.DeviceTypeMeasuredValue pairs with the selected quantity, that occur in at least
        /// one point with that quantity, and that are in _allDeviceTypes. For example, if types A
        /// and B are both paired with the selected quantity but only points of type A carry it,
        /// only A is returned.
        /// </summary>
        public Dictionary<Types, string> DeviceTypes 
        {
            get
            {
                if ( !SelectedMeasuredQuantity.HasValue )
                    return _allDeviceTypes;

                var resultDictionary = new Dictionary<Types, string>();
                Helper.DeviceTypeMeasuredValue.Where( e => e.Value == SelectedMeasuredQuantity.Value ).Select( e => e.Key ).ToList().ForEach( dt => {
                    if ( !_pointsToSearch.Any( e => e.MeasuredValue == SelectedMeasuredQuantity.Value && e.Type == dt ) )
                        return;

                    if ( _allDeviceTypes.ContainsKey( dt ) )
                        resultDictionary.Add( dt, _allDeviceTypes[dt] );
                } );

                return resultDictionary;
            }
        }

        public Types? SelectedDeviceType 
        {
            get { 
                return _selectedDeviceType;
            }
            set {
                _selectedDeviceType = value;
                OnSelectedDeviceTypeChanged();
                RaisePropertyChanged( () => SelectedDeviceType );
            }
        }

        /// <summary>
        /// Built lazily, and only when points exist. It stays null while GenerateRadioNumbersList
        /// returns null, so the list is computed again on each read until a group matches.
        /// </summary>
        public List<IMeasurementPoint> RadioNumbers 
        {
            get
            {
                if ( _radioNumbers == null && _pointsToSearch != null && _pointsToSearch.Count > 0 )
                    _radioNumbers = GenerateRadioNumbersList();

                return _radioNumbers;
            }
        }

        public IMeasurementPoint SelectedRadioNumber
        {
            get
            {
                return _selectedRadioNumber;
            }
            set
            {
                _selectedRadioNumber = value;
                OnSelectedRadioNumberValidate();
                RaisePropertyChanged( () => SelectedRadioNumber );
            }
        }

        #region Commands

        public RelayCommand DeleteSelectedMeasuredQuantity
        {
            get
            {
                return _deleteSelectedMeasuredQuantity 
                       ?? (_deleteSelectedMeasuredQuantity = new RelayCommand( OnDeleteSelectedMeasuredQuantityExecuted ));
            }
        }

        public RelayCommand DeleteSelectedDeviceType
        {
            get
            {
                return _deleteSelectedDeviceType
                       ?? ( _deleteSelectedDeviceType = new RelayCommand( OnDeleteSelectedDeviceTypeExecuted ) );
            }
        }
        #endregion Commands

        #endregion Properties
        #region Constructor

        /// <summary>
        /// The model is cast to Entities and its points are sorted by radio number, so every list
        /// derived from it keeps that order.
        /// </summary>
        public SearchWindowViewModel( Model pointsToSearch )
        {
            if ( pointsToSearch == null )
                throw new ArgumentNullException( "pointsToSearch" );

            _pointsToSearch = ( (Entities)pointsToSearch ).MeasurementPoint.OrderBy( e => e.RadioNumber ).ToList().Select( e => e as IMeasurementPoint ).ToList();
        }
        #endregion Constructor

        #region Methods
        public string BusyMessage
        {
            get { return LanguageManager.String( "PleaseWait" ); }
        }
        #region Public

        /// <summary>
        /// Shows the busy indicator only around the dictionary building; nothing is loaded in the
        /// constructor, so this call must come first.
        /// </summary>
        public void LoadData()
        {
            if ( OnShowProgressChanged != null )
                OnShowProgressChanged( true );

            InitializeDictionaries();

            if ( OnShowProgressChanged != null )
                OnShowProgressChanged( false );
        }

        #endregion Public

        #region Override
        /// <summary>
        /// Clears the selections, the cached lists and the point list before the base cleanup.
        /// </summary>
        public override void Cleanup()
        {
            _selectedMeasuredQuantity = null;
            _measuredQuantities = null;
            _selectedDeviceType = null;
            _radioNumbers = null;
            _selectedRadioNumber = null;
            _pointsToSearch = null;
            base.Cleanup();
        }

        #endregion Override
        #region Private

        /// <summary>
        /// Erstellt die zuordnung aus den Devices
        /// </summary>
        private void InitializeDictionaries()
        {
            // Each distinct measured value is stored with its translated name, using the enum name
            // as the lookup key. The second dictionary is filled in the order of the translated
            // names, so this order is what a binding sees when it enumerates MeasuredQuantities.
            var translatedMeasuredQuantities = new Dictionary<MeasuredValue, string>();
            var sortedMeasuredValues = new Dictionary<MeasuredValue, string>();
            _pointsToSearch.Select( e => e.MeasuredValue ).Distinct().ToList().ForEach( elem => translatedMeasuredQuantities.Add( elem, LanguageManager.Current.GetString( elem.ToString(), false ) ) );
            translatedMeasuredQuantities.OrderBy( e => e.Value ).ToList().ForEach( item => sortedMeasuredValues.Add( item.Key, item.Value ) );
            MeasuredQuantities = sortedMeasuredValues;

            // The same steps are repeated for device types; the result goes into the backing field
            // that DeviceTypes reads when no quantity is selected.
            _allDeviceTypes = new Dictionary<Types, string>();
            var translatedTypes = new Dictionary<Types, string>();
            var sortedTypes = new Dictionary<Types, string>();
            _pointsToSearch.Select( e => e.Type ).Distinct().ToList().ForEach( elem => translatedTypes.Add( elem, LanguageManager.Current.GetString( elem.ToString(), false ) ) );
            translatedTypes.OrderBy( e => e.Value ).ToList().ForEach( item => sortedTypes.Add( item.Key, item.Value ) );
            _allDeviceTypes = sortedTypes;

            // DeviceTypes has no setter, so the notification has to be raised here.
            RaisePropertyChanged( () => DeviceTypes );

            _pointsToSearchGrouppedByDeviceType = _pointsToSearch.OrderBy( e => e.RadioNumber ).GroupBy( e => e.Type ).ToList();
            _pointsToSearchGrouppedByMeasuredQuantity = _pointsToSearch.OrderBy( e => e.RadioNumber ).GroupBy( e => e.MeasuredValue ).ToList();
        }

        /// <summary>
        /// Picks the narrowest source for the current filters. With both filters set, it takes the
        /// device type group and keeps its points with the selected quantity. With only one filter
        /// set, it returns that group. With no filter set, it returns the whole point list itself.
        /// It returns null when no group has the selected key.
        /// </summary>
        private List<IMeasurementPoint> GenerateRadioNumbersList()
        {
            if ( SelectedDeviceType != null && SelectedMeasuredQuantity != null )
            {
                var x = _pointsToSearchGrouppedByDeviceType.FirstOrDefault( e => e.Key == SelectedDeviceType.Value );
                if ( x == null )
                    return null;

                return x.Where( e => e.MeasuredValue == SelectedMeasuredQuantity.Value ).ToList();
            }
            if ( SelectedDeviceType != null )
            {
                var thegrouping = _pointsToSearchGrouppedByDeviceType.FirstOrDefault( e => e.Key == SelectedDeviceType.Value );
                if ( thegrouping == null )
                    return null;
                return thegrouping.ToList();
            }
            if ( SelectedMeasuredQuantity != null )
            {
                var thegrouping = _pointsToSearchGrouppedByMeasuredQuantity.FirstOrDefault( e => e.Key == SelectedMeasuredQuantity.Value );
                if ( thegrouping == null )
                    return null;
                return thegrouping.ToList();
            }

            return _pointsToSearch;
        }

        #region DeleteSelected

        /// <summary>
        /// The property setter runs the change handler, so clearing through the command also
        /// refreshes DeviceTypes and RadioNumbers.
        /// </summary>
        private void OnDeleteSelectedMeasuredQuantityExecuted()
        {
            SelectedMeasuredQuantity = null;
        }

        private void OnDeleteSelectedDeviceTypeExecuted()
        {
            SelectedDeviceType = null;
        }

        #endregion DeleteSelected

        #region EventHandler
        
        /// <summary>
        /// The current radio number is kept only when the type filter was cleared or the point
        /// already has the new type. It is captured before the cache is dropped. Assigning it back
        /// runs validation, so a dropped selection adds the error.
        /// </summary>
        private void OnSelectedDeviceTypeChanged()
        {
            IMeasurementPoint tempRadioNumber = null;

            if ( SelectedDeviceType == null || ( SelectedRadioNumber != null && SelectedRadioNumber.Type == SelectedDeviceType ) )
                tempRadioNumber = SelectedRadioNumber;

            _radioNumbers = null;
            RaisePropertyChanged( () => RadioNumbers );

            SelectedRadioNumber = tempRadioNumber;
        }

        /// <summary>
        /// When the quantity is cleared, only the type list and the radio list are refreshed.
        /// Otherwise a radio number with another quantity is cleared. A selected device type is
        /// cleared when it is not paired with the new quantity or no point combines the two.
        /// Clearing it runs OnSelectedDeviceTypeChanged first. Only then are DeviceTypes and
        /// RadioNumbers refreshed, so they reflect the final state.
        /// </summary>
        private void OnSelectedMeasuredQuantitychanged()
        {
            if ( !SelectedMeasuredQuantity.HasValue )
            {
                RaisePropertyChanged( () => DeviceTypes );
                _radioNumbers = null;
                RaisePropertyChanged( () => RadioNumbers );
                return;
            }

            if ( SelectedRadioNumber != null && SelectedRadioNumber.MeasuredValue != SelectedMeasuredQuantity.Value )
                SelectedRadioNumber = null;

            if ( SelectedDeviceType != null )
            {
                var x = Helper.DeviceTypeMeasuredValue.Where( e => e.Value == SelectedMeasuredQuantity.Value ).Select( s => s.Key ).ToList();
                if ( !x.Contains( SelectedDeviceType.Value ) || !_pointsToSearch.Any( e => e.Type == SelectedDeviceType.Value && e.MeasuredValue == SelectedMeasuredQuantity.Value ) )
                    SelectedDeviceType = null;
            }

            RaisePropertyChanged( () => DeviceTypes );
            _radioNumbers = null;
            RaisePropertyChanged( () => RadioNumbers );
        }

        /// <summary>
        /// The error key is the property name, so a binding to SelectedRadioNumber shows the
        /// message that asks for a radio number.
        /// </summary>
        private void OnSelectedRadioNumberValidate()
        {
            RemoveError( "SelectedRadioNumber" );

            if ( SelectedRadioNumber == null )
                AddError( "SelectedRadioNumber", LanguageManager.String( "SelectRadioNumber" ) );
        }
        #endregion EventHandler
        #endregion Private
        #endregion Methods
    }

}
