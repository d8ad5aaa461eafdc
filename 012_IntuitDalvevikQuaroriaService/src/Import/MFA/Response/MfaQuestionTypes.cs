using System.Collections.Generic;
using System.Xml.Serialization;

namespace Intuit.Dalvevik.Quaroria.Service.Import.MFA.Response
{
    /// <summary>
    /// A sign-in challenge question answered with text.
    /// </summary>
    public class TextQuestions {
    	[XmlElement(ElementName="question")]
    	public string Question { get; set; }
    }

    /// <summary>
    /// A sign-in challenge question answered by picking one of its choices.
    /// </summary>
    public class ChoiceQuestions {
    	[XmlElement(ElementName="question")]
    	public string Question { get; set; }
    	[XmlElement(ElementName="choice")]
    	public List<string> Choices { get; set; }
    }
}
