using System.Xml.Serialization;

namespace Intuit.Dalvevik.Quaroria.Service.Interview.Screens
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum ButtonStyle {
        Large,
        LargeLink,
        LargeBoldLink,
        SmallLink,
        SmallBoldLink,
        Small,
        LargeGuideMe,
        SmallGuideMe,
        LandingTableStart,
        LandingTableUpdate,
    }
}
