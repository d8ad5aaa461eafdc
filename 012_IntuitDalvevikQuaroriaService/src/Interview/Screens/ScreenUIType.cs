namespace Intuit.Dalvevik.Quaroria.Service.Interview.Screens
{
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    
    /// <summary>
    /// <para>WARNING! Be aware that the structure of this class affects serialization/deserialization. Keep this in mind before altering the code</para>
    /// </summary>
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    public enum ScreenUIType
    {        
        /// <summary>
        /// <para>Used only for legacy(paper format) uiControlLayout files - like 20xx_XX_F1040bulletedns/uiControlLayout.xml</para>
        /// </summary>
        Interview,
        /// <summary>
        /// Used for a newer generation of uiControlLayout files that replace ScreenElement wiyh ScreenEs
        /// </summary>
        EasyStep,
        WPFUserControl
    }
}
