/*
 * Backs a settings dialog for a delimited text export template of one panel type. The user moves
 * column headers between an available list and an ordered chosen list, and picks the separators,
 * text qualifier, rounding, date format and file options. On construction any stored template is
 * loaded through the import strategy and copied into the properties and lists. Save validates,
 * builds an ExportTemplateSettings from those same properties, passes it to the export strategy
 * and raises OnSaved. Setters record validation errors, and a PropertyChanged handler re-checks
 * the date format when the qualifier or column separator changes.
 */
using GalaSoft.MvvmLight.Command;
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Controls.Export.ExportTemplateConfiguration.Classes;
using Torroza.Controls.Mvvm;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Controls.Validators;
using Torroza.Files.Export.Exports.TemplateBased.Settings;
using Torroza.Files.Export.Exports.TemplateBased.Settings.Export;
using Torroza.Files.Export.Exports.TemplateBased.Settings.FormatSettings;
using Torroza.Files.Export.Exports.TemplateBased.Settings.Import;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using FormatEndOfLineType = Torroza.Files.Export.Exports.TemplateBased.Settings.FormatSettings.EndOfLineSeparatorType;
using FormatEncodingType = Torroza.Files.Export.Exports.TemplateBased.Settings.FormatSettings.EncodingType;

namespace Torroza.Controls.Export.ExportTemplateConfiguration.ViewModels
{
    public class ExportConfigurationViewModel : ValidateViewModelBase
    {
        #region Fields

        /// <summary>
        /// Resource keys for LanguageManager, not message text; the localized string is looked up
        /// each time an error is added.
        /// </summary>
        private const string ValueIsNotSetError = "ValueIsNotSet";
        private const string ListCanNotBeEmptyError = "ListCanNotBeEmpty";

        /// <summary>
        /// Chooses the column header manager, the import strategy and the export strategy, so all
        /// three work on the same panel type.
        /// </summary>
        private readonly PanelType _panelType;

        private readonly IColumnHeaderManager _columnHeaderManager;

        private bool _formatSettingsSelected;
        /// <summary>
        /// The template tab starts selected, and Save switches between the two flags to show the
        /// tab that holds a failing field.
        /// </summary>
        private bool _templateSettingsSelected = true;

        private int _numberOfDecimalPlaces;
        private FormatEndOfLineType[] _endOfLineSeparatorTypes;
        private FormatEncodingType[] _fileEncodingTypes;
        private FloatPointRounding[] _decimalPartRoundings;
        private FloatPointRounding _decimalPartRounding;
        private KeyValueItem<string, char>[] _decimalSeparators;
        private KeyValueItem<string, char> _decimalSeparator;
        private KeyValueItem<string, string>[] _textQualifiers;
        private KeyValueItem<string, string> _textQualifier;
        private KeyValueItem<string, string>[] _columnSeparators;
        private KeyValueItem<string, string> _columnSeparator;
        private bool _includeHeaderRow;
        private string _datetimeFormat;
        private FormatEncodingType _fileEncoding;
        private FormatEndOfLineType _endOfLineSeparator;
        private bool _includeBom;

        private ObservableCollection<ColumnHeader> _headers;
        private ObservableCollection<ColumnHeader> _selectedHeaders;
        private int _availableSelectedIndex;
        private int _chosenSelectedIndex;

        /// <summary>
        /// Each list holds two flags: index 0 enables moving the selected header up, and index 1
        /// enables moving it down.
        /// </summary>
        private ObservableCollection<bool> _availableColumnsButtonsEnabled;
        private ObservableCollection<bool> _chosenColumnsButtonsEnabled;

        private ColumnHeader _selectedAvailableHeader;

        private ColumnHeader _selectedChosenHeader;

        #endregion

        /// <summary>
        /// Raised only after a successful export in Save; Cleanup drops all subscribers.
        /// </summary>
        public event EventHandler OnSaved;



        public bool FormatSettingsSelected
        {
            get
            {
                return _formatSettingsSelected;
            }
            set
            {
                _formatSettingsSelected = value;
                RaisePropertyChanged();
            }
        }

        public bool TemplateSettingsSelected
        {
            get
            {
                return _templateSettingsSelected;
            }
            set
            {
                _templateSettingsSelected = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The options are built on first access and the same array is returned afterwards.
        /// SetSettings matches stored values against these entries, so a stored qualifier outside
        /// the three listed ones yields null.
        /// </summary>
        public KeyValueItem<string, string>[] TextQualifiers => _textQualifiers ?? (_textQualifiers = new KeyValueItem<string, string>[]
            {
                new KeyValueItem<string, string>("None", ""),
                new KeyValueItem<string, string>("DoubleQuote", "\""),
                new KeyValueItem<string, string>("SingleQuote", "'")
            });

        public KeyValueItem<string, string> TextQualifier
        {
            get { return _textQualifier; }
            // A null value records a ValueIsNotSet error under this property's name; a non-null
            // value clears it.
            set
            {
                _textQualifier = value;
                ValidateNotNull(_textQualifier);
            }
        }



        /// <summary>
        /// A stored separator that is none of these three, for example "|", makes SetSettings
        /// assign null, and the setter then flags ColumnSeparator as not set.
        /// </summary>
        public KeyValueItem<string, string>[] ColumnSeparators => _columnSeparators ?? (_columnSeparators = new KeyValueItem<string, string>[]
            {
                new KeyValueItem<string, string>("Semicolon", ";"),
                new KeyValueItem<string, string>("Comma", ","),
                new KeyValueItem<string, string>("Tab", "\t")
            });

        public KeyValueItem<string, string> ColumnSeparator
        {
            get { return _columnSeparator; }
            set
            {
                _columnSeparator = value;
                ValidateNotNull(_columnSeparator);
            }
        }



        /// <summary>
        /// Matched by char value in SetSettings, so a stored '.' selects "Dot".
        /// </summary>
        public KeyValueItem<string, char>[] DecimalSeparators => _decimalSeparators ?? (_decimalSeparators = new KeyValueItem<string, char>[]
            {
                new KeyValueItem<string, char>("Dot", '.'),
                new KeyValueItem<string, char>("Comma", ',')
            });

        public KeyValueItem<string, char> DecimalSeparator
        {
            get { return _decimalSeparator; }
            set
            {
                _decimalSeparator = value;
                ValidateNotNull(_decimalSeparator);
            }
        }



        /// <summary>
        /// Offered choices for the line ending; FileEncoding has no matching options array here.
        /// </summary>
        public FormatEndOfLineType[] EndOfLineSeparatorTypes => _endOfLineSeparatorTypes ?? (_endOfLineSeparatorTypes = new FormatEndOfLineType[]
            {
                FormatEndOfLineType.Crlf,
                FormatEndOfLineType.Lf,
                FormatEndOfLineType.Cr
            });

        public FormatEncodingType FileEncoding
        {
            get { return _fileEncoding; }
            set
            {
                _fileEncoding = value;
                RaisePropertyChanged();
            }
        }

        public FormatEndOfLineType EndOfLineSeparator
        {
            get { return _endOfLineSeparator; }
            set
            {
                _endOfLineSeparator = value;
                RaisePropertyChanged();
            }
        }



        public FloatPointRounding DecimalPartRounding
        {
            get { return _decimalPartRounding; }
            set
            {
                _decimalPartRounding = value;
                RaisePropertyChanged();
            }
        }

        public int NumberOfDecimalPlaces
        {
            get { return _numberOfDecimalPlaces; }
            set
            {
                _numberOfDecimalPlaces = value;
                RaisePropertyChanged();
            }
        }

        public bool IncludeBom
        {
            get { return _includeBom; }
            set
            {
                _includeBom = value;
                RaisePropertyChanged();
            }
        }

        public bool IncludeHeaderRow
        {
            get { return _includeHeaderRow; }
            set
            {
                _includeHeaderRow = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Each assignment runs the date format check, which also depends on the current qualifier
        /// and column separator.
        /// </summary>
        public string DatetimeFormat
        {
            get { return _datetimeFormat; }
            set
            {
                _datetimeFormat = value;
                ValidateDatetimeFormat();
            }
        }



        /// <summary>
        /// Read by Refresh to recompute the chosen list buttons after a move between lists.
        /// </summary>
        public int ChosenSelectedIndex
        {
            get
            {
                return _chosenSelectedIndex;
            }
            set
            {
                Set(ref _chosenSelectedIndex, value);
            }
        }
        public int AvailableSelectedIndex
        {
            get
            {
                return _availableSelectedIndex;
            }
            set
            {
                Set(ref _availableSelectedIndex, value);
            }
        }

        /// <summary>
        /// Starts as two false flags, so both move buttons stay off until a header is selected.
        /// </summary>
        public ObservableCollection<bool> AvailableColumnsButtonsEnabled => _availableColumnsButtonsEnabled ?? (_availableColumnsButtonsEnabled = new ObservableCollection<bool>(Enumerable.Repeat(false, 2)));


        public ObservableCollection<bool> ChosenColumnsButtonsEnabled => _chosenColumnsButtonsEnabled ?? (_chosenColumnsButtonsEnabled = new ObservableCollection<bool>(Enumerable.Repeat(false, 2)));

        /// <summary>
        /// Filled once from the manager's header list on first access. The constructor assigns
        /// _columnHeaderManager before Import touches this list.
        /// </summary>
        public ObservableCollection<ColumnHeader> AvailableHeaders => _headers ?? (_headers = new ObservableCollection<ColumnHeader>(_columnHeaderManager.Headers));

        public ObservableCollection<ColumnHeader> ChosenHeaders => _selectedHeaders ?? (_selectedHeaders = new ObservableCollection<ColumnHeader>());



        /// <summary>
        /// After storing the selection, the up and down buttons are recomputed from its position.
        /// Null or an unlisted header gives index -1, which disables both.
        /// </summary>
        public ColumnHeader SelectedAvailableHeader
        {
            get
            {
                return _selectedAvailableHeader;
            }
            set
            {
                Set(ref _selectedAvailableHeader, value);
                int index = AvailableHeaders.IndexOf(_selectedAvailableHeader);
                CheckAvailableButtons(index);
            }
        }

        /// <summary>
        /// Both buttons are enabled first, then narrowed. With 3 headers, index 0 leaves only down
        /// on, index 2 leaves only up on, and index 1 leaves both on. A single header at index 0 is
        /// both first and last, so both buttons go off.
        /// </summary>
        private void CheckAvailableButtons(int index)
        {
            AvailableColumnsButtonsEnabled[0] = AvailableColumnsButtonsEnabled[1] = true;
            if (index == -1)
            {
                AvailableColumnsButtonsEnabled[0] = AvailableColumnsButtonsEnabled[1] = false;
            }
            if (index == 0)
            {
                AvailableColumnsButtonsEnabled[0] = false;
            }
            if (index == AvailableHeaders.Count - 1)
            {
                AvailableColumnsButtonsEnabled[1] = false;
            }
        }

        public ColumnHeader SelectedChosenHeader
        {
            get
            {
                return _selectedChosenHeader;
            }
            set
            {
                Set(ref _selectedChosenHeader, value);
                int index = ChosenHeaders.IndexOf(_selectedChosenHeader);
                CheckChosenButtons(index);
            }
        }



        /// <summary>
        /// Same rule as CheckAvailableButtons, applied to the chosen list and its button flags.
        /// </summary>
        private void CheckChosenButtons(int index)
        {
            ChosenColumnsButtonsEnabled[0] = ChosenColumnsButtonsEnabled[1] = true;
            if (index == -1)
            {

                ChosenColumnsButtonsEnabled[0] = ChosenColumnsButtonsEnabled[1] = false;
            }
            if (index == 0)
            {
                ChosenColumnsButtonsEnabled[0] = false;
            }
            if (index == ChosenHeaders.Count - 1)
            {
                ChosenColumnsButtonsEnabled[1] = false;
            }
        }

        /// <summary>
        /// The order matters here. The CollectionChanged handler is attached before Import, so
        /// headers restored from a template clear any chosen-list error. The PropertyChanged
        /// handler is attached after Import, so the date format is not re-checked for each property
        /// SetSettings assigns.
        /// </summary>
        public ExportConfigurationViewModel(PanelType panelType)
        {
            _panelType = panelType;
            _columnHeaderManager = ColumnHeaderManagerCollection.Current.GetManager(panelType);
            ChosenHeaders.CollectionChanged += ChosenHeaders_CollectionChanged;

            Import();

            PropertyChanged += ExportFormatSettingsViewModel_PropertyChanged;
        }

        /// <summary>
        /// Only clears the empty-list error once a header is present. Emptying the list adds no
        /// error here; Validate adds it.
        /// </summary>
        private void ChosenHeaders_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (ChosenHeaders.Count > 0)
            {
                RemoveError(nameof(ChosenHeaders));
                RaisePropertyChanged(nameof(ChosenHeaders));
            }
        }

        /// <summary>
        /// Each get creates a new RelayCommand, and the command parameter is the header to move.
        /// </summary>
        public RelayCommand<ColumnHeader> MoveAvailableDownCommand => new RelayCommand<ColumnHeader>((ColumnHeader header) =>
            MoveDown(header, AvailableHeaders, CheckAvailableButtons));


        public RelayCommand<ColumnHeader> MoveAvailableUpCommand => new RelayCommand<ColumnHeader>((ColumnHeader header) =>
            MoveUp(header, AvailableHeaders, CheckAvailableButtons));


        public RelayCommand<ColumnHeader> MoveChosenDownCommand => new RelayCommand<ColumnHeader>((ColumnHeader header) =>
            MoveDown(header, ChosenHeaders, CheckChosenButtons));


        public RelayCommand<ColumnHeader> MoveChosenUpCommand => new RelayCommand<ColumnHeader>((ColumnHeader header) =>
            MoveUp(header, ChosenHeaders, CheckChosenButtons));


        /// <summary>
        /// Moves a header from the available list to the end of the chosen list.
        /// </summary>
        public RelayCommand<ColumnHeader> MoveRightCommand => new RelayCommand<ColumnHeader>(MoveRight);



        public RelayCommand<ColumnHeader> MoveLeftCommand => new RelayCommand<ColumnHeader>(MoveLeft);



        /// <summary>
        /// Calling it runs validation first, and exports only when Validate returns true.
        /// </summary>
        public RelayCommand SaveCommand => new RelayCommand(Save);

        /// <summary>
        /// If no template can be imported, the properties keep their defaults, and the three option
        /// selections stay null without recorded errors.
        /// </summary>
        public void Import()
        {
            var importStrategy = TemplateImportStrategyFactory.GetStrategy(TemplateImportStrategy.Default, _panelType);

            if (importStrategy.TryImportTemplate(out var settings))
            {
                SetSettings(settings);
            }
        }

        /// <summary>
        /// Recomputes both button sets from the stored indices rather than from the current
        /// selected headers.
        /// </summary>
        public void Refresh()
        {
            CheckChosenButtons(ChosenSelectedIndex);
            CheckAvailableButtons(AvailableSelectedIndex);
        }

        public override void Cleanup()
        {
            OnSaved = null;
            base.Cleanup();
        }

        /// <summary>
        /// The empty chosen-list error is added only when base validation passes, so it does not
        /// appear alongside other errors. The result reflects every recorded error, including ones
        /// set earlier by setters.
        /// </summary>
        public override bool Validate()
        {
            if (base.Validate() && ChosenHeaders.Count == 0)
            {
                AddError(nameof(ChosenHeaders), LanguageManager.Current.GetString(ListCanNotBeEmptyError));
                RaisePropertyChanged(nameof(ChosenHeaders));
            }

            return !HasErrors;
        }

        /// <summary>
        /// Columns are stored by LocalizeValue, the same key SetSettings uses to find headers again
        /// on import. Save calls this only after Validate returns true.
        /// </summary>
        private ExportTemplateSettings GetSettings()
        {
            return new ExportTemplateSettings
            {
                Columns = ChosenHeaders.Select(e => e.LocalizeValue).ToArray(),
                Format = new ExportTemplateFormatSettings
                {
                    ColumnSeparator = ColumnSeparator.Value,
                    TextQualifier = TextQualifier.Value,
                    DecimalPart = new RoundSettings
                    {
                        Rounding = DecimalPartRounding,
                        NumberOfDecimalPlaces = NumberOfDecimalPlaces,
                        DecimalSeparator = DecimalSeparator.Value
                    },
                    DatetimeFormat = DatetimeFormat,
                    IncludeHeaderRow = IncludeHeaderRow,
                    FileSettings = new ExportFileSettings
                    {
                        EndOfLineSeparator = EndOfLineSeparator,
                        Encoding = FileEncoding
                    }
                },
            };
        }

        /// <summary>
        /// Setters run in this order, and it matters: ColumnSeparator and TextQualifier are
        /// assigned before DatetimeFormat, so the date format check sees the restored values.
        /// </summary>
        private void SetSettings(ExportTemplateSettings settings)
        {
            if (settings is null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            ColumnSeparator = ColumnSeparators.FirstOrDefault(e => e.Value == settings.Format.ColumnSeparator);
            TextQualifier = TextQualifiers.FirstOrDefault(e => e.Value == settings.Format.TextQualifier);
            DecimalSeparator = DecimalSeparators.FirstOrDefault(e => e.Value == settings.Format.DecimalPart.DecimalSeparator);
            DecimalPartRounding = settings.Format.DecimalPart.Rounding;
            NumberOfDecimalPlaces = settings.Format.DecimalPart.NumberOfDecimalPlaces;
            DatetimeFormat = settings.Format.DatetimeFormat;
            IncludeHeaderRow = settings.Format.IncludeHeaderRow;
            EndOfLineSeparator = settings.Format.FileSettings.EndOfLineSeparator;
            FileEncoding = settings.Format.FileSettings.Encoding;

            // Each stored column name moves its first matching header from available to chosen,
            // keeping the stored order. Names with no available match are skipped, including a
            // repeat whose header has already moved.
            foreach (string header in settings.Columns)
            {
                ColumnHeader local = AvailableHeaders.FirstOrDefault(h => h.LocalizeValue == header);
                if (local is null)
                {
                    continue;
                }

                ChosenHeaders.Add(local);
                AvailableHeaders.Remove(local);
            }
        }



        /// <summary>
        /// Exports and notifies on success. On failure it picks the tab to show from the names
        /// found in Error: ChosenHeaders opens the template tab, and ColumnSeparator,
        /// TextQualifier, DecimalPartRounding or DatetimeFormat open the format tab.
        /// </summary>
        private void Save()
        {
            if (Validate())
            {
                ITemplateExportStrategy exportStrategy = TemplateExportStrategyFactory.GetStrategy(ExportPatternStrategy.Default, _panelType);
                var settings = GetSettings();
                
                exportStrategy.Export(settings);
                OnSaved?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                if (HasErrors)
                {
                    if (Error.Contains(nameof(ChosenHeaders)))
                    {
                        TemplateSettingsSelected = true;
                    }
                    else if (Error.Contains(nameof(ColumnSeparator)) || Error.Contains(nameof(TextQualifier)) || Error.Contains(nameof(DecimalPartRounding)) || Error.Contains(nameof(DatetimeFormat)))
                    {
                        FormatSettingsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// A null header does nothing. The stored index is taken before removal; a header at index
        /// 2 sets AvailableSelectedIndex to 3, and Refresh then recomputes the buttons from it.
        /// </summary>
        private void MoveRight(ColumnHeader header)
        {
            if (header is null)
            {
                return;
            }

            int currentIndex = AvailableHeaders.IndexOf(header);
            AvailableSelectedIndex = currentIndex + 1;
            AvailableHeaders.Remove(header);
            ChosenHeaders.Add(header);
            Refresh();
        }

        /// <summary>
        /// Mirror of MoveRight: the header goes to the end of the available list, and
        /// ChosenSelectedIndex is set to its old index plus one.
        /// </summary>
        private void MoveLeft(ColumnHeader header)
        {
            if (header is null)
            {
                return;
            }

            int currentIndex = ChosenHeaders.IndexOf(header);
            ChosenSelectedIndex = currentIndex + 1;
            ChosenHeaders.Remove(header);
            AvailableHeaders.Add(header);
            Refresh();
        }

        /// <summary>
        /// The callback receives the header's new position. Moving index 1 of 3 down gives 2, which
        /// is the last index, so the down button turns off.
        /// </summary>
        private void MoveDown(ColumnHeader header, ObservableCollection<ColumnHeader> collection, Action<int> buttonsEnabledCallback)
        {
            int currentIndex = collection.IndexOf(header);
            collection.Move(currentIndex, currentIndex + 1);
            buttonsEnabledCallback(currentIndex + 1);
        }

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so errors are stored under
        /// TextQualifier, ColumnSeparator or DecimalSeparator. PropertyChanged is raised for both
        /// outcomes, which in turn triggers the date format re-check.
        /// </summary>
        private void ValidateNotNull(object value, [CallerMemberName] string propertyName = "")
        {
            if (value is null)
            {
                AddError(propertyName, LanguageManager.Current.GetString(ValueIsNotSetError));
            }
            else
            {
                RemoveError(propertyName);
            }

            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// The callback receives currentIndex - 1. Moving index 1 up gives 0, which turns the up
        /// button off.
        /// </summary>
        private void MoveUp(ColumnHeader header, ObservableCollection<ColumnHeader> collection, Action<int> buttonsEnabledCallback)
        {
            int currentIndex = collection.IndexOf(header);
            collection.Move(currentIndex, currentIndex - 1);
            buttonsEnabledCallback(currentIndex - 1);
        }

        /// <summary>
        /// A format passing DatetimeFormatValidator is still rejected if it contains the current
        /// text qualifier or column separator. With ";" as separator, "dd;MM;yyyy" fails. An empty
        /// qualifier (None) is not tested.
        /// </summary>
        private void ValidateDatetimeFormat()
        {
            var validator = new DatetimeFormatValidator();

            var result = validator.Validate(_datetimeFormat);

            if (result.IsValid)
            {
                // && binds tighter than ||, so either the qualifier test or the separator test
                // alone adds the error.
                if (!string.IsNullOrEmpty(TextQualifier?.Value) && _datetimeFormat.Contains(TextQualifier.Value) ||
                    !string.IsNullOrEmpty(ColumnSeparator?.Value) && _datetimeFormat.Contains(ColumnSeparator.Value))

                    AddError(nameof(DatetimeFormat), LanguageManager.Current.GetString(DatetimeFormatValidator.InvalidFormatError));
                else
                    RemoveError(nameof(DatetimeFormat));
            }
            else
            {
                AddError(nameof(DatetimeFormat), LanguageManager.Current.GetString(DatetimeFormatValidator.InvalidFormatError));
            }

            RaisePropertyChanged(nameof(DatetimeFormat));
        }

        /// <summary>
        /// Keeps the date format error current when the format itself is unchanged but a character
        /// it must avoid changes.
        /// </summary>
        private void ExportFormatSettingsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(TextQualifier) || e.PropertyName == nameof(ColumnSeparator))
            {
                ValidateDatetimeFormat();
            }
        }
    }
}
