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
    public enum InterviewTypes
    {
        /// <remarks/>
        None,
        
        /// <remarks/>
        Normal,
        
        /// <remarks/>
        Planner,
        
        /// <remarks/>
        [XmlEnumAttribute("1040EZ")]
        Item1040EZ,
        
        /// <remarks/>
        Other,
        
        /// <remarks/>
        EFInterview,
        
        /// <remarks/>
        FinalReview,
        
        /// <remarks/>
        Audit,
        
        /// <remarks/>
        PROInterview,
        
        /// <remarks/>
        EFPostAckInterview,
        
        /// <remarks/>
        EFWrapUpInterview,
        
        /// <remarks/>
        Interview4,
        
        /// <remarks/>
        Interview,
        
        /// <remarks/>
        kEPIT_None,
        
        /// <remarks/>
        kEPIT_Normal,
        
        /// <remarks/>
        kEPIT_Planner,
        
        /// <remarks/>
        kEPIT_1040EZ,
        
        /// <remarks/>
        kEPIT_Other,
        
        /// <remarks/>
        kEPIT_EFInterview,
        
        /// <remarks/>
        kEPIT_FinalReview,
        
        /// <remarks/>
        kEPIT_Audit,
        
        /// <remarks/>
        kEPIT_PROInterview,
        
        /// <remarks/>
        kEPIT_EFPostAckInterview,
        
        /// <remarks/>
        kEPIT_EFWrapUpInterview,
        
        /// <remarks/>
        kEPIT_Interview4,
        
        /// <remarks/>
        kEPIT_Interview,
    }
}
