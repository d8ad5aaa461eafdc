/*
 * XmlSerializer maps a screens xml file onto these classes. The Screens root holds Screen
 * elements, each screen holds Cell elements, and the list box, radio group and container classes
 * hold their own ListItem, RadioButton or Cell children. Ids and enum settings are read from
 * attributes, and a radio button's label is its element text. Every list starts out empty, so an
 * element without children deserializes to an empty list, not null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Intuit.Dalvevik.Quaroria.Service.Interview.Screens
{
    // The screens-xml elements that Cell names and this part did not hold: each keeps the
    // attributes its enums in this folder imply, and the containers hold cells.

    /// <summary>The root of a screens xml file.</summary>
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class Screens
    {
        /// <summary>
        /// Each Screen child of the root becomes one entry, in document order.
        /// </summary>
        [XmlElement("Screen")]
        public List<Screen> Screen { get; set; } = new List<Screen>();
    }

    public class Screen
    {
        [XmlAttribute] public string Id { get; set; }
        /// <summary>
        /// An attribute value that matches no enum member makes deserialization throw; a missing
        /// attribute leaves the enum's default value.
        /// </summary>
        [XmlAttribute] public ScreenPageSize PageSize { get; set; }
        [XmlAttribute] public ScreenUIType UIType { get; set; }
        [XmlAttribute] public ScreenFormDisplayState FormDisplayState { get; set; }
        [XmlElement("Cell")] public List<Cell> Cells { get; set; } = new List<Cell>();
    }

    public class ListBox
    {
        [XmlAttribute] public string Id { get; set; }
        [XmlElement("ListItem")] public List<ListItem> Items { get; set; } = new List<ListItem>();
    }

    public class TextBox
    {
        [XmlAttribute] public string Id { get; set; }
        [XmlAttribute] public TextBoxType Type { get; set; }
    }

    public class RadioGroup
    {
        [XmlAttribute] public string Id { get; set; }
        [XmlAttribute] public RadioGroupOrientation Orientation { get; set; }
        [XmlElement("RadioButton")] public List<RadioButton> Buttons { get; set; } = new List<RadioButton>();
    }

    public class RadioButton
    {
        [XmlAttribute] public string Id { get; set; }
        /// <summary>
        /// XmlText takes the element's inner text, so &lt;RadioButton
        /// Id="a"&gt;Yes&lt;/RadioButton&gt; gives Text "Yes".
        /// </summary>
        [XmlText] public string Text { get; set; }
    }

    public class MultiColumnUI
    {
        [XmlAttribute] public string Id { get; set; }
        [XmlAttribute] public MultiColumnUIHeaderType HeaderType { get; set; }
        [XmlAttribute] public MultiColumnUIRowGraphicType RowGraphicType { get; set; }
        [XmlElement("Cell")] public List<Cell> Cells { get; set; } = new List<Cell>();
    }

    public class Popup
    {
        [XmlAttribute] public string Id { get; set; }
        [XmlElement("Cell")] public List<Cell> Cells { get; set; } = new List<Cell>();
    }

    public class MoreInfo
    {
        [XmlAttribute] public string Id { get; set; }
        [XmlElement("Cell")] public List<Cell> Cells { get; set; } = new List<Cell>();
    }

    public class TogglePanel
    {
        [XmlAttribute] public string Id { get; set; }
        [XmlElement("Cell")] public List<Cell> Cells { get; set; } = new List<Cell>();
    }

    /// <summary>
    /// Separator and Spacer declare no attributes or children, so they deserialize to bare markers.
    /// </summary>
    public class Separator
    {
    }

    public class Spacer
    {
    }
}
