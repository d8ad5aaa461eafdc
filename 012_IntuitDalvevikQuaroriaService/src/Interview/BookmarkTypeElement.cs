using System.Xml.Serialization;

namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="intuit:tax:bookmarks")]
    public enum BookmarkTypeElement {
        interview,
        easystep,
        unknown,
    }
}
