namespace Intuit.Dalvevik.Quaroria.Service.Outline
{
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    
    /// <summary>
    /// <para>Generated code from the entrypoint schema.</para>
    /// <para>WARNING! Be aware that the structure of this class affects serialization/deserialization. Keep this in mind before altering the code</para>
    /// </summary>
    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="intuit:tax:entrypoints")]
    public enum InterviewScope
    {
        /// <remarks/>
        Transitory,
        
        /// <remarks/>
        Always,
        
        /// <remarks/>
        kEPTS_Transitory,
        
        /// <remarks/>
        kEPTS_Always,
    }
}
