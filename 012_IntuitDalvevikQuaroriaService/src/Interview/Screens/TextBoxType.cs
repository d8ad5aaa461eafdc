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
    public enum TextBoxType
    { 
            /// <summary>For future use...</summary>
            Default,
            /// <summary>For future use...</summary>
            SimpleText,
            /// <summary>For future use...</summary>
            Numeric,
            /// <summary>For future use...</summary>
            SimpleMask,
            /// <summary>For future use...</summary>
            Date,
            /// <summary>For future use...</summary>
            CreditCard 
    }
}
