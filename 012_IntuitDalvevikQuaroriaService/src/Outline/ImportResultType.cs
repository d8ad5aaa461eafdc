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
    public enum ImportResultType
    {
        /// <remarks/>
        True,
        
        /// <remarks/>
        False,
        
        /// <remarks/>
        Back,
        
        /// <remarks/>
        Cancel,
        
        /// <remarks/>
        LookupFailed,
        
        /// <remarks/>
        NotParticipating,
        
        /// <remarks/>
        None,
        
        /// <remarks/>
        kEPIR_True,
        
        /// <remarks/>
        kEPIR_False,
        
        /// <remarks/>
        kEPIR_Back,
        
        /// <remarks/>
        kEPIR_Cancel,
        
        /// <remarks/>
        kEPIR_LookupFailed,
        
        /// <remarks/>
        kEPIR_NotParticipating,
        
        /// <remarks/>
        kEPIR_None,
    }
}
