/*
 * Tracks each grid column's title and groups the titles per panel. Each ColumnHeader holds a
 * localization key, a default title, the title now shown and an alias, and raises change
 * notifications through the MVVM base so bound views update. ColumnHeaderManager collects headers,
 * finds them by key and resets all of them at once. Headers convert to and from a
 * semicolon-separated string.
 */
using System.Linq;
using Torroza.Assets.Languages;

namespace Torroza.Controls.ReadsPanels.Classes
{
	public sealed class ColumnHeader : GalaSoft.MvvmLight.ViewModelBase
	{
		#region Fields
		private string _currentValue;
		private string _alias;
		private bool _changing;
		private bool _changed;
		private bool _buttonsStaysVisible;
		#endregion
		public string DefaultValue { get; set; }
		public string LocalizeValue { get; set; }
		public string Alias
		{
			get { return _alias; }
			set { Set(() => Alias, ref _alias, value); }
		}
		public bool Changing
		{
			get { return _changing; }
			set { Set(() => Changing, ref _changing, value); }
		}
		public bool ButtonsStaysVisible
		{
			get { return _buttonsStaysVisible; }
			set { Set(() => ButtonsStaysVisible, ref _buttonsStaysVisible, value); }
		}
		public bool Changed
		{
			get { return _changed; }
			set { Set(() => Changed, ref _changed, value); }
		}
		public string CurrentValue
		{
			get { return _currentValue; }
			set
			{
				// Changed means the shown title differs from the default. While DefaultValue is
				// still null, any value counts as unchanged. A differing value is also written
				// straight into the alias field, so no Alias notification is raised for it.
				if (value != DefaultValue && DefaultValue != null)
				{
					_alias = value;
					Changed = true;
				}
				else
				{
					Changed = false;
				}
				Set(() => CurrentValue, ref _currentValue, value);
			}
		}
		public void ResetTitleToDefault()
		{
			CurrentValue = DefaultValue;
		}
		public void ResetTitleToAliased()
		{
			// With no alias this does nothing and the current title stays.
			if (Alias != null)
				CurrentValue = Alias;
		}
		public bool HasAlias()
		{
			return Alias != null && Alias != DefaultValue;
		}
		public void Localize()
		{
			// The old default is kept so that CurrentValue and Alias follow the new language only
			// if they still held that default. A title or alias the user entered is left alone.
			// Setting CurrentValue to the new default also clears Changed.
			var temp = DefaultValue;
			DefaultValue = LanguageManager.String(LocalizeValue);
			if (CurrentValue == temp)
			{
				CurrentValue = LanguageManager.String(LocalizeValue);
			}
			if(Alias == temp)
				Alias = LanguageManager.String(LocalizeValue);
		}
		public static ColumnHeader FromString(string header)
		{
			// Needs at least four fields in the order ToString writes them; extra fields are
			// ignored. For "Key;Meter;Mine;Old", DefaultValue is set before CurrentValue, so
			// Changed becomes true. The later Alias assignment then replaces the "Mine" that the
			// CurrentValue setter had put into the alias.
			string[] arr = header.Split(';');
			if (arr.Length < 4)
				throw new System.ArgumentException();
			return new ColumnHeader
			{
				LocalizeValue = arr[0],
				DefaultValue = arr[1],
				CurrentValue = arr[2],
				Alias = arr[3]
			};
		}
		public override string ToString()
		{
			return LocalizeValue + ";" + DefaultValue + ";" + CurrentValue + ";" + Alias;
		}
	}
	public class ColumnHeaderManager : IColumnHeaderManager
	{
		#region Fields
		private readonly System.Collections.Generic.List<ColumnHeader> _columns = new System.Collections.Generic.List<ColumnHeader>();
		#endregion
		public ColumnHeader this[string columnName]
		{
			// Matches on LocalizeValue, not on the shown title. Returns null if no key matches,
			// and the first match if keys repeat.
			get { return _columns.FirstOrDefault(c => c.LocalizeValue == columnName); }
			set { }
		}
		public System.Collections.ObjectModel.ReadOnlyCollection<ColumnHeader> Headers => _columns.AsReadOnly();
		public bool ColumnsChanged => _columns.Any(c => c.Changed);
		public bool ColumnsHaveAliases
		{
			// Different headers can satisfy the two conditions. One header may have an alias that
			// differs from its default while another shows a title other than its alias.
			get { return _columns.Any(c => c.HasAlias()) && _columns.Any(c => c.CurrentValue != c.Alias); }
		}
		public void AddColumn(ColumnHeader header)
		{
			_columns.Add(header);
		}
		public void AddColumn(string value)
		{
			// CurrentValue is set while DefaultValue is still null, so the header starts with
			// Changed false. Localize then finds every field equal to the translated default and
			// sets them again from the same key.
			var temp = new ColumnHeader
			{
				LocalizeValue = value,
				CurrentValue = LanguageManager.String(value),
				DefaultValue = LanguageManager.String(value),
				Alias = LanguageManager.String(value)
			};
			temp.Localize();
			_columns.Add(temp);
		}
		public void ResetAllTitlesToDefault()
		{
			foreach (var header in _columns)
			{
				header.ResetTitleToDefault();
			}
		}
		public void ResetAllTitlesToAliased()
		{
			foreach (var header in _columns)
			{
				header.ResetTitleToAliased();
			}
		}

	}
}
