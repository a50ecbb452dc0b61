/*
 * Models a report as data that can be written to XML and read back, with iTextSharp supplying PDF
 * page events. A DocumentData keeps page settings and an ordered list of elements: tables
 * (TableData, TableDataSortable) of Cell rows, charts fed by a table, paragraphs and images. Cell
 * constructors derive a typed sort key from each value, and ListOfStrings carries multi-valued
 * cells. Serializer turns any of these objects into XML bytes or files and back. Footer is
 * attached to a PDF writer; on each page it draws the sender's header and footer tables and a
 * "page / total" counter whose total is filled in when the document closes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.draw;

namespace Torroza.Database.Reports.DocumentData
{

    /// <summary>
    /// Several strings kept as one cell value, used as the sort key of multi-string cells. Ordering
    /// and display use only the first element, while ElementsToString shows them all.
    /// </summary>
    public sealed class ListOfStrings:IComparable<ListOfStrings>, IEquatable<ListOfStrings>, IComparable
    {
        /// <summary>
        /// Public and settable, so it may become null. Each member below checks for null before
        /// reading it.
        /// </summary>
        public List<string> Data = new List<string>();

        public ListOfStrings()
        {
        }

        public ListOfStrings(string str)
        {
            // A null argument keeps the empty list. "a;b" gives ["a","b"]. An empty string gives
            // one empty element, so the list is not empty afterwards.
            if (str != null)
            {
                Data = str.Split(';').ToList(); ;
            }
        }

        #region Predefined methods

        public int CompareTo(object obj)
        {
            // An argument that is not a ListOfStrings becomes null through the as cast and is
            // ranked like a missing value.
            return CompareTo(obj as ListOfStrings);
        }
        public int CompareTo(ListOfStrings other)
        {
            // With no other list, this one ranks after it if it has data and ties with it if it
            // has none.
            if (other == null)
            {
                if (Data != null) return 1;
                return 0;
            }
            if (Data == null) return -1;
            // Compares only the first elements, culture-aware and ignoring case. ["apple","z"]
            // against ["Apple"] gives 0.
            return
                string.Compare(ToString(),
                               other.ToString(),
                               StringComparison.CurrentCultureIgnoreCase);
        }
        /// <summary>
        /// Works as a membership test, not an element-by-element comparison. An empty list equals
        /// null or another empty list. Otherwise the result is true when this list contains the
        /// other's first element with exact, case-sensitive matching. For example, ["a","b"] equals
        /// ["b","x"] because it contains "b".
        /// </summary>
        public bool Equals(ListOfStrings other)
        {
            if (Data == null || !Data.Any())
            {
                return other == null || !other.Data.Any();
            }

            if (other == null)
            {
                return false;
            }

            return Data.Contains(other.ToString());
        }
        #endregion


        public override string ToString()
        {
            // Cell(ListOfStrings) shows this value, so a multi-string cell displays its first
            // element, or nothing when the list is empty.
            if (Data == null || !Data.Any())
            {
                return string.Empty;
            }
            return Data.First();
        }

        public string ElementsToString()
        {
            if (Data == null || !Data.Any())
            {
                return string.Empty;
            }

            // Puts each element on its own line: ["a","b"] becomes "a;\nb".
            return string.Join(";\n", Data);
        }
    }
    #region Enums
    /// <summary>
    /// Перечисление, определяющее ориентацию елемента
    /// </summary>
    public enum Orientation
    {
        Vertical,
        Horizontal
    }

    /// <summary>
    /// Перечисление, определяющее тип выравнивания
    /// </summary>
    public enum Align
    {
        Left,
        Right,
        Center
    }

    /// <summary>
    /// Перечисление, определяющее тип фильтра данных
    /// </summary>
    public enum FilterType
    {
        Field,
        DateTime,
        Disctinct
    }

    /// <summary>
    /// Перечисление, определяющее стиль шрифта
    /// </summary>
    [Flags]
    public enum FontStyle
    {
        Regular = 0x00,
        /// <summary>
        /// The values are bit flags and can be combined: Bold | Italic is 3, and Regular (0) means
        /// no flag is set.
        /// </summary>
        Bold = 0x01,
        Italic = 0x02,
        Underline = 0x04,
    }

    /// <summary>
    /// Перечисление, определяющее тип данных в ячейке
    /// </summary>
    public enum ReportDatatType
    {
        String,
        Int,
        DateTimeOffset,
        Decimal,
        MultiString
    }

    /// <summary>
    /// Перечисление, определяющее размер листа
    /// </summary>
    public enum PageSize
    {
        A4
    }


    #endregion
    #region Supporting classes

    /// <summary>
    /// One table cell. Each constructor sets display text, a typed sort key, alignment, data type
    /// and filter type to suit the kind of value. The XmlInclude attributes let ValueToSort,
    /// declared as object, be written as a ListOfStrings or DateTimeOffset. The ShouldSerialize
    /// methods follow the XmlSerializer naming convention and leave null or default values out of
    /// the XML.
    /// </summary>
    [XmlInclude(typeof(ListOfStrings))]
    [XmlInclude(typeof(DateTimeOffset))]
    public class Cell
    {


        /// <summary>
        /// Four border flags, all false after construction.
        /// </summary>
        public bool[] Borders;

        public CellResourceType? CellResourceType { get; set; }

        public FilterType? FilterType { get; set; }

        public int? ResourceId { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// Typed key for ordering. Depending on the constructor it holds a zero-padded string, a
        /// decimal, a DateTimeOffset, an int or a ListOfStrings.
        /// </summary>
        public object ValueToSort{get;set;}

        /// <summary>
        /// None of the constructors set this, so it stays null unless a caller assigns it.
        /// </summary>
        public Font Font;
      
        /// <summary>
        /// Выравнивание содержимого ячейки
        /// </summary>
        public Align Alignment { get; set; }

        /// <summary>
        /// Тип данных в ячейке
        /// </summary>
        public ReportDatatType DataType { get; set; }

        public Color? ForegroundColor { get; set; }
        public Color? BackgroundColor { get; set; }


        /// <summary>
        /// Defaults shared by every other constructor through this(); those constructors then
        /// override only the settings that differ.
        /// </summary>
        public Cell()
        {
            Alignment = Align.Left;
            DataType = ReportDatatType.String;
            FilterType = Database.Reports.DocumentData.FilterType.Field;
            ForegroundColor = Color.BLACK;
            BackgroundColor = Color.WHITE;
            Borders = new bool[4];
        }

        public Cell(string value, CellResourceType? cellResourceType = null, int? resourceId = null) : this()
        {
            Value = value;
            // Pads digit runs so that string ordering also orders embedded numbers; see
            // NormalizeString.
            ValueToSort = NormalizeString(value);
            CellResourceType = cellResourceType;

            ResourceId = resourceId;

        }

        /// <summary>
        /// Value is the display text and valueToSort carries the number itself. A null number
        /// leaves the sort key null.
        /// </summary>
        public Cell(string value, decimal? valueToSort, CellResourceType? cellResourceType = null, int? resourceId = null) : this()
        {
            Value = value;
            ValueToSort = valueToSort;
            CellResourceType = cellResourceType;
            ResourceId = resourceId;
            this.Alignment = Align.Right;
            this.DataType = ReportDatatType.Decimal;
        }
        public Cell(string value, DateTimeOffset? valueToSort, CellResourceType? cellResourceType = null, int? resourceId = null) : this()
        {
            Value = value;
            ValueToSort = valueToSort;
            CellResourceType = cellResourceType;
            ResourceId = resourceId;
            Alignment = Align.Center;
            FilterType = Database.Reports.DocumentData.FilterType.DateTime;
            DataType = ReportDatatType.DateTimeOffset;
        }

        public Cell(int? value, CellResourceType? cellResourceType = null, int? resourceId = null) : this()
        {
            // A null value shows as empty text and leaves ValueToSort null. Non-null numbers are
            // formatted with the invariant culture, so the text does not depend on the thread's
            // culture.
            Value = value.HasValue ? value.Value.ToString(CultureInfo.InvariantCulture) : string.Empty;
            ValueToSort = value;
            CellResourceType = cellResourceType;
            ResourceId = resourceId;
            Alignment = Align.Right;
            DataType = ReportDatatType.Int;
        }

        /// <summary>
        /// Displays the first element but keeps the whole list as the sort key. The argument must
        /// not be null, because ToString is called on it.
        /// </summary>
        public Cell(ListOfStrings value) : this()
        {
            Value = value.ToString();
            ValueToSort = value;
            DataType=ReportDatatType.MultiString;
        }

        public override string ToString()
        {
            // A null Value displays as empty text.
            return Value ?? string.Empty;
        }

        private string NormalizeString(string str)
        {
            if (str == null)
            {
                return null;
            }
            // The capturing group keeps each digit run as its own part. "item2" splits into
            // ["item","2",""] and becomes "item0000000002", and "item10" becomes "item0000000010",
            // so item2 sorts before item10. Runs longer than ten digits keep their length. Runs
            // too large for a long fail TryParse and are left unpadded.
            var parts = System.Text.RegularExpressions.Regex.Split(str, "([0-9]+)");
            for (int i = 0; i < parts.Count(); i++)
            {
                long v;
                if (long.TryParse(parts[i], out v))
                { parts[i] = string.Format("{0,10}", parts[i]).Replace(" ", "0"); }
            }
            return string.Join(string.Empty, parts);
        }

        /// <summary>
        /// XmlSerializer calls ShouldSerializeX to decide whether to write property X, so a null
        /// value produces no element.
        /// </summary>
        public bool ShouldSerializeCellResourceType()
            => CellResourceType.HasValue;

        public bool ShouldSerializeFilterType()
            => FilterType.HasValue;

        /// <summary>
        /// ResourceId is written only when CellResourceType is also set, so an id without a
        /// resource type is dropped from the XML.
        /// </summary>
        public bool ShouldSerializeResourceId()
            => CellResourceType.HasValue ? ResourceId.HasValue : false;

        public bool ShouldSerializeValue()
            => Value != null;

        public bool ShouldSerializeValueToSort()
            => ValueToSort != null;

        /// <summary>
        /// Left alignment, the String type and a black foreground are omitted. Deserialization runs
        /// the default constructor, which restores those same values.
        /// </summary>
        public bool ShouldSerializeAlignment()
            => Alignment != Align.Left;

        public bool ShouldSerializeDataType()
            => DataType != ReportDatatType.String;

        public bool ShouldSerializeForegroundColor()
            => ForegroundColor != Color.BLACK;
    }
    /// <summary>
    /// Chart description whose data come from the SoureData table. SourceDataAxis is a set of
    /// integer pairs. KeyValuePair has read-only properties, which XmlSerializer cannot fill, so
    /// that array is ignored and written through the SourceDataAxisTmp mirror instead.
    /// </summary>
    public class ChartData : IDisposable
    {
        public bool NewPage { get; set; }
        public string Title { get; set; }
        public int PercentageWidth { get; set; }
        public int PercentageHeight { get; set; }
        public string AxisXTitle { get; set; }
        public string AxisYTitle { get; set; }
        public string[] SeriesLabel { get; set; }
        public TableData SoureData { get; set; }
        [XmlIgnore]
        public KeyValuePair<int, int>[] SourceDataAxis { get; set; }
        [XmlElement("SourceDataAxis")]
        public SerializableKeyValuePair<int, int>[] SourceDataAxisTmp
        {
            get
            {
                if (SourceDataAxis != null)
                {
                    var tmp = new SerializableKeyValuePair<int, int>[SourceDataAxis.Length];
                    var i = 0;
                    // The lambda captures i and increments it, so tmp is filled in the same order
                    // as SourceDataAxis.
                    SourceDataAxis.ToList().ForEach(e => tmp[i++] = new SerializableKeyValuePair<int, int>(e.Key, e.Value));
                    return tmp;
                }
                return null;
            }
            set
            {
                if (value == null)
                {
                    SourceDataAxis = null;
                    return;
                }
                SourceDataAxis = new KeyValuePair<int, int>[value.Length];

                for (int i = 0; i < value.Length; i++)
                {
                    SourceDataAxis[i] = new KeyValuePair<int, int>(value[i].Key, value[i].Value);
                }
            }

        }


        public  bool Reverse;
        /// <summary>
        /// Reverse defaults to false and FirstDataRowIndex to 1; neither is set by the
        /// constructors.
        /// </summary>
        public int FirstDataRowIndex = 1;

        public ChartData()
        {
            
        }

        public ChartData(bool newPage, string title, string axisXTitle,
             string axisYTitle, string[] seriesLabel, int percentageWidth, int percentageHeight)
        {
            NewPage = newPage;
            Title = title;
            AxisXTitle = axisXTitle;
            AxisYTitle = axisYTitle;
            SeriesLabel = seriesLabel;
            PercentageWidth = percentageWidth;
            PercentageHeight = percentageHeight;
            // Allocates one pair per series label, each (0,0) until filled. Null labels give an
            // empty array.
            SourceDataAxis = new KeyValuePair<int, int>[SeriesLabel == null ? 0 : SeriesLabel.Count()];
        }

        /// <summary>
        /// Disposes and drops the source table, then clears the other references. A second call
        /// finds SoureData null and only reassigns nulls.
        /// </summary>
        public void Dispose()
        {
            if (SoureData != null)
            {
                SoureData.Dispose();
                SoureData = null;
            }
            SeriesLabel = null;
            SourceDataAxis = null;
        }
    }
    /// <summary>
    /// Column metadata: name, alignment, data type, filter, width, format, resource type and flags
    /// that control Excel output.
    /// </summary>
    public class ColumnDescription : IDisposable
    {
        /// <summary>
        /// Название колонки
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Выравнивание колонки
        /// </summary>
        public Align Alignment { get; set; }
        public ReportDatatType DataType { get; set; }
        public FilterType FilterType { get; set; }

        /// <summary>
        /// Ширина колонки
        /// </summary>
        public float Width { get; set; }

        /// <summary>
        /// Отменяет добавление колонки в лист Excel(лист Excel остается пустым)
        /// </summary>
        public bool NoAddColumn { get; set; }

        public bool HideColumn { get; set; }

        public string StringFormat { get; set; }

        public CellResourceType? ResourceType { get; set; }

        public ColumnDescription()
        {
            NoAddColumn = false;
            HideColumn = false;
        }


        /// <summary>
        /// Width falls back to 10 when none is given. ResourceType takes the cellResourceType
        /// argument.
        /// </summary>
        public ColumnDescription(string name, Align alignment, ReportDatatType dataType, FilterType filterType = FilterType.Field, CellResourceType? cellResourceType = null, string stringFormat = null, float? width = null) : this()
        {
            Name = name;
            Alignment = alignment;
            DataType = dataType;
            FilterType = filterType;
            Width = width ?? 10;
            StringFormat = stringFormat;
            ResourceType = cellResourceType;
        }

        /// <summary>
        /// The finalizer calls Dispose, which only nulls two strings, so it touches no other
        /// objects.
        /// </summary>
        ~ColumnDescription()
        {
            Dispose();
        }

        public void Dispose()
        {
            Name = null;
            StringFormat = null;
        }
    }

    /// <summary>
    /// Page settings plus an ordered list of report elements. Elements is a List&lt;object&gt;, so
    /// XmlSerializer accepts only the types named in the XmlInclude attributes as items.
    /// </summary>
    [XmlInclude(typeof(TableData))]
    [XmlInclude(typeof(TableDataSortable))]
    [XmlInclude(typeof(ChartData))]
    [XmlInclude(typeof(ParagraphData))]
    [XmlInclude(typeof(ImageData))]
    [XmlInclude(typeof(DateTimeOffset))]
    public class DocumentData : IDisposable
    {
        public PageSize Pagesize { get; set; }
        public bool PageRotate { get; set; }

        /// <summary>
        /// Контейнер основных элементов
        /// </summary>
        public List<object> Elements { get; set; }

        public DocumentData()
        {
            // A new document is A4, unrotated, and has an empty element list.
            Pagesize = PageSize.A4;
            PageRotate = false;
            Elements = new List<object>();
        }

        ~DocumentData()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When disposing is true, each element of one of the listed types is disposed and the list
        /// is cleared. The finalizer path only drops the list reference.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Elements != null)
                {
                    foreach (var o in Elements)
                    {
                        if (o.GetType() == typeof(ParagraphData)) ((ParagraphData)o).Dispose();
                        if (o.GetType() == typeof(TableData)) ((TableData)o).Dispose();
                        if (o.GetType() == typeof(ImageData)) ((ImageData)o).Dispose();
                        if (o.GetType() == typeof(ChartData)) ((ChartData)o).Dispose();
                    }

                    Elements.Clear();
                }
            }
            // Both paths leave Elements null, so AddElement and InsertElement fail after disposal.
            Elements = null;
        }
        /// <summary>
        /// Добавление элемента в выбронную позицию
        /// </summary>
        /// <param name="index">Позиция для добавления</param>
        /// <param name="element">Добавление элемента в выбронную позицию</param>
        public void InsertElement(int index, object element)
        {
            // List.Insert accepts indexes from 0 to Count; any other index throws
            // ArgumentOutOfRangeException.
            Elements.Insert(index, element);
        }

        /// <summary>
        /// Добавление объекта в контейнер объектов документа
        /// </summary>
        /// <param name="element">Добавляемый объект</param>
        public void AddElement(object element)
        {
            Elements.Add(element);
        }
    }

    /// <summary>
    /// Font size and flag style for cells. The parameterless constructor gives size 6 and Regular.
    /// </summary>
    [XmlInclude(typeof(FontStyle))]
    public class Font
    {
        public float Size { get; set; }

        /// <summary>
        /// Стиль шрифта
        /// </summary>
        public FontStyle Style { get; set; }

        public Font()
        {
            Size = 6;
            Style = FontStyle.Regular;
        }

        public Font(float size)
        {
            Size = size;
            Style = FontStyle.Regular;
        }

        public Font(float size, FontStyle fontStyle)
        {
            Size = size;
            Style = fontStyle;
        }
    }

    /// <summary>
    /// Класс, определяющий геометрию телаблицы.
    /// </summary>
    [XmlInclude(typeof(Cell))]
    public class TableData : IDisposable
    {
        /// <summary>
        ///     Версия объекта
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        ///  Свойство указывает тип кторый будет отображаться таблица
        /// </summary>
        public TableDataContentType? TableDataContentType { get; set; }

        /// <summary>
        /// Флаг включения/отключения создания таблицы (отключает только в анализах, в остальных
        /// не имеет смысла, т.к. в анализах пустой лист остается).
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Флаг, переключающий новую страницу
        /// </summary>
        public bool NewPage { get; set; }
        /// <summary>
        ///  Ориентация документа
        /// </summary>
        public Orientation Orientation { get; set; }

        /// <summary>
        /// Отключает сетку таблицы.
        /// </summary>
        public bool GridLines { get; set; }

        /// <summary>
        /// Цвет каждой второй строки будет Grey или WhiteSmoke
        /// </summary>
        public bool ColorEvenRows { get; set; }

        /// <summary>
        /// Цвет каждой второй колонки будет Grey или WhiteSmoke
        /// </summary>
        public bool ColorEvenColumns { get; set; }

        /// <summary>
        /// Выравнивание заголовка
        /// </summary>
        public Align TitleAlignment { get; set; }
        /// <summary>
        /// SpacingAfter defaults to 10 and SpacingBefore to 0. The constructor sets neither.
        /// </summary>
        public float SpacingAfter = 10;
        /// <summary>
        /// Заголовок таблицы
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// Наименование создаваемого листа Excel (по умолчанию - отчет)
        /// </summary>
        [XmlIgnore]
        public string SheetTitle { get; set; }

        /// <summary>
        /// Выравнивание текста таблицы
        /// </summary>
        public Align Alignment { get; set; }
        public float SpacingBefore;
        /// <summary>
        /// Позиции границ таблицы (левая, правая, верхняя, нижняя)
        /// </summary>
        public bool[] Borders { get; set; }

        /// <summary>
        /// Количество колонок в таблице
        /// </summary>
        public int ColumnCount
        {
            get
            {
                // Explicit widths take priority over the column descriptions. With three widths
                // and five descriptions the count is 3; with neither it is 0.
                if (ColumnWidth != null)
                {
                    return this.ColumnWidth.Length;
                }
                if (ColumnDescriptions != null)
                {
                    return this.ColumnDescriptions.Count;
                }

                return 0;

            }
        }

        /// <summary>
        /// Массив с названиями колонок в таблице
        /// </summary>
        public List<string> ColumnNames { get; set; }
        public List<ColumnDescription> ColumnDescriptions { get; set; }
        /// <summary>
        /// Ширина каждой колонки, последовательно, относительно названия колонок.
        /// </summary>
        public float[] ColumnWidth { get; set; }

        /// <summary>
        /// Данные таблицы
        /// </summary>
        public List<List<object>> Data { get; set; }


        /// <summary>
        /// ColumnNames, ColumnDescriptions and ColumnWidth stay null until a caller sets them.
        /// Borders starts with four false flags.
        /// </summary>
        public TableData()
        {
            Version = "1.0";
            GridLines = true;
            NewPage = false;
            Orientation = Orientation.Horizontal;
            Enabled = true;
            Alignment = Align.Left;
            TitleAlignment = Align.Center;
            Data = new List<List<object>>();
            Borders = new bool[4];
        }

        ~TableData()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path empties row lists, because during finalization those lists may
        /// already be collected. Both paths null the references.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (ColumnNames != null) ColumnNames.Clear();
                if (Data != null)
                {
                    foreach (var o in Data)
                    {
                        if (o != null) o.Clear();
                    }
                    Data.Clear();
                    Data = null;
                }
            }
            ColumnNames = null;
            ColumnWidth = null;
            Data = null;
            Title = null;
        }
    }
    [XmlInclude(typeof(Cell))]
    public class TableDataSortable : TableData
    {
        /// <summary>
        /// The TableData constructor runs first and already sets these same values, so this one
        /// only replaces Data with another empty list. Version and Borders come from the base
        /// constructor.
        /// </summary>
        public TableDataSortable()
        {
            GridLines = true;
            NewPage = false;
            Orientation = Orientation.Horizontal;
            Enabled = true;
            Alignment = Align.Left;
            TitleAlignment = Align.Center;
            Data = new List<List<object>>();
        }

        ~TableDataSortable()
        {
            Dispose(false);
        }
    }

    /// <summary>
    /// A text block with spacing, alignment, font size and style. The parameterless constructor
    /// sets only Left alignment, leaving FontSize 0.
    /// </summary>
    public class ParagraphData : IDisposable
    {
        public string Text { get; set; }

        public bool TitlePage { get; set; }
        public float SpacingAfter { get; set; }

        public Align Alignment { get; set; }
        public int FontSize { get; set; }

        public FontStyle FontStyle { get; set; }

        public ParagraphData(string text, float spacingAfter, Align alignment, int fontSize, FontStyle fontStyle)
        {
            Text = text;
            SpacingAfter = spacingAfter;
            Alignment = alignment;
            FontSize = fontSize;
            FontStyle = fontStyle;
        }

        public ParagraphData()
        {
            Alignment = Align.Left;
        }

        public void Dispose()
        {
            Text = null;
        }
    }



    /// <summary>
    /// An image as raw bytes with a title, a new-page flag and a scale-to-fit flag. Dispose only
    /// drops the references.
    /// </summary>
    public class ImageData : IDisposable
    {
        public bool NewPage { get; set; }
        public string Title { get; set; }
        public byte[] Data { get; set; }
        public bool ScaleToFit { get; set; }

        public ImageData()
        {
        } //required for deserializer

        public ImageData(bool newPage, bool scaleToFit, string title, byte[] data)
        {
            NewPage = newPage;
            ScaleToFit = scaleToFit;
            Title = title;
            Data = data;
        }

        public void Dispose()
        {
            Title = null;

            Data = null;

        }
    }

    /// <summary>
    /// Key and Value have setters, so XmlSerializer can rebuild the pair, which it cannot do for
    /// KeyValuePair.
    /// </summary>
    public class SerializableKeyValuePair<TKey, TValue>
    {
        public SerializableKeyValuePair()
        {
        } //required for deserializer

        public SerializableKeyValuePair(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        public TKey Key { get; set; }
        public TValue Value { get; set; }
    }
    #endregion
    public static class Serializer
    {
        public static void SerializeToFile<T>(this T toSerialize, string filename)
        {
            // Uses the runtime type, so an element held as object is written as its real type. The
            // Deserialize methods use typeof(T), so the caller must name the root type that was
            // written.
            var serializer = new XmlSerializer(toSerialize.GetType());

            // XmlWriter.Create creates the file or overwrites an existing one.
            using (var writer = XmlWriter.Create(filename))
            {
                serializer.Serialize(writer, toSerialize);
            }
        }

        public static byte[] SerializeToBytes<T>(this T toSerialize)
        {
            var serializer = new XmlSerializer(toSerialize.GetType());

            byte[] result;
            using (MemoryStream stream = new MemoryStream())
            {
                // The writer is disposed before ToArray, which flushes its buffered output into
                // the stream. Reading the stream inside this block could miss the tail of the XML.
                using (var writer = XmlWriter.Create(stream))
                {
                    serializer.Serialize(writer, toSerialize);
                }

                result = stream.ToArray();
            }
            return result;
        }

        public static T DeserializeFromFile<T>(string filename)
        {
            var se = new XmlSerializer(typeof(T));
            using (XmlReader reader = XmlReader.Create(filename))
            {
                return (T)se.Deserialize(reader);
            }
        }

        public static T DeserializeFromBytes<T>(byte[] bytes)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    return (T)serializer.Deserialize(reader);
                }
            }
        }

        public static T DeserializeFromString<T>(string xmlString)
        {
            var se = new XmlSerializer(typeof(T));
            using (var reader = new StringReader(xmlString))
            {
                return (T)se.Deserialize(reader);
            }
        }

        /// <summary>
        /// Reads from the given reader without disposing it, so the caller still owns it.
        /// </summary>
        public static T DeserializeFromStream<T>(StreamReader stream)
        {
            var se = new XmlSerializer(typeof(T));
            return (T)se.Deserialize(stream);
        }
    }

    /// <summary>
    /// PDF page event handler that draws the sender's header and footer tables and a page counter.
    /// OnOpenDocument creates a 50×50 template. Each page end prints the current page number
    /// followed by " / " and places the still-empty template after it. OnCloseDocument writes the
    /// total into that template once, and the text then appears on every page where the template
    /// was placed.
    /// </summary>
    public class Footer : PdfPageEventHelper
    {
        private readonly ReportBase _sender;
        private PdfContentByte _cb;
        private PdfTemplate _template;

        internal Footer(ReportBase sender)
        {
            _sender = sender;
        }

        public override void OnOpenDocument(PdfWriter writer, Document doc)
        {
            _cb = writer.DirectContent;
            _template = _cb.CreateTemplate(50, 50);
        }

        public override void OnStartPage(PdfWriter writer, Document doc)
        {
            // TotalWidth must be set before WriteSelectedRows can lay out rows. Both tables span
            // the page width minus the left and right margins.
            _sender.PageHeader.TotalWidth = (_sender.PageSize.Width - _sender.MarginLeft - _sender.MarginRight);
            _sender.PageFooter.TotalWidth = (_sender.PageSize.Width - _sender.MarginLeft - _sender.MarginRight);
            _sender.PageHeader.WriteSelectedRows(0, -1, doc.LeftMargin, doc.PageSize.Height - _sender.MarginTop, writer.DirectContent);
        }

        public override void OnEndPage(PdfWriter writer, Document doc)
        {
            // The y coordinate is the top edge of the footer table, so adding its height to the
            // bottom margin puts the table's bottom on the margin.
            _sender.PageFooter.WriteSelectedRows(0, -1,
                doc.LeftMargin,
                (_sender.PageFooter.TotalHeight + _sender.MarginBottom),
                writer.DirectContent);

            // With a white footer font the counter text and the template are left off the page.
            if (!Equals(_sender.FooterFont.Color, BaseColor.White))
            {
                _cb.BeginText();
                _cb.SetFontAndSize(_sender.FooterFont.BaseFont, _sender.HeaderFont.Size);
                // The text is right-aligned to end MarginRight + 5 points from the right edge, and
                // the template is placed at that same point. On page 3, "3 / " ends where the
                // total begins.
                _cb.ShowTextAligned(PdfContentByte.ALIGN_RIGHT,
                    $"{writer.PageNumber} / ",
                    doc.PageSize.GetRight(_sender.MarginRight + 5),
                    doc.PageSize.GetBottom((_sender.MarginBottom + _sender.PageFooter.DefaultCell.PaddingTop) - 1),
                    0);
                _cb.EndText();
                _cb.AddTemplate(_template, doc.PageSize.GetRight(_sender.MarginRight + 5),
                    doc.PageSize.GetBottom((_sender.MarginBottom + _sender.PageFooter.DefaultCell.PaddingTop) - 1));
            }
        }

        public override void OnCloseDocument(PdfWriter writer, Document document)
        {
            _template.BeginText();
            _template.SetFontAndSize(_sender.HeaderFont.BaseFont, _sender.HeaderFont.Size);
            _template.SetTextMatrix(0, 0);
            // The writer's counter has already moved past the last page when this runs. After 12
            // pages it reads 13, so 12 is written.
            _template.ShowText(string.Empty + (writer.PageNumber - 1));
            _template.EndText();
        }
    }
}
