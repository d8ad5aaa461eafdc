/*
 * Types read and written by XmlSerializer for a sign-on response. SIGNONMSGSRSV1 wraps an
 * MFACHALLENGE, which holds a provider id, a session string and grouped question lists.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Import.MFA.Response
{
    [XmlRoot(ElementName="mfaQuestions")]
    public class MfaQuestions {
    	/// <summary>
    	/// XmlElement on a List maps each repeated textQuestions element straight into the list,
    	/// with no wrapping element.
    	/// </summary>
    	[XmlElement(ElementName="textQuestions")]
    	public List<TextQuestions> TextQuestionsList{ get; set; }
    	[XmlElement(ElementName="choiceQuestions")]
    	public List<ChoiceQuestions> ChoiceQuestionsList{ get; set; }
    }

    [XmlRoot(ElementName="MFACHALLENGE")]
    public class MFACHALLENGE {
    	[XmlElement(ElementName="providerId")]
    	public string ProviderId { get; set; }
    	[XmlElement(ElementName="mfaQuestions")]
    	public MfaQuestions MfaQuestions { get; set; }
    	[XmlElement(ElementName="mfaSession")]
    	public string MfaSession { get; set; }
    }

    [XmlRoot(ElementName="SIGNONMSGSRSV1")]
    public class SIGNONMSGSRSV1 {
    	[XmlElement(ElementName="MFACHALLENGE")]
    	public MFACHALLENGE MFACHALLENGE { get; set; }
    }
}
