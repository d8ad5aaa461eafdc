/*
 * Models a group read from JSON, plus a header. A GroupInfo gathers a title, title image, tip,
 * primary info, fields, summary, additional info, and covered topics and forms. It nests child
 * groups of its own type under "groups", so a whole tree deserializes in one pass. Actions stay
 * untyped, and Header wraps one CollectionAsset.
 */
namespace JSONSerializer.Model
{
    using Intuit.Dalvevik.Quaroria.Fuego.JSONSerializer.Implementations.Model;
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Linq;

    public class GroupInfo : Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IGroupInfo
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("title")]
        private Title _Title;

        public Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.ITitle Title
        {
            get { return this._Title; }
            // All the single-object setters in this class cast to the concrete type, so assigning
            // another implementation of the interface throws InvalidCastException.
            set { this._Title = (Title)value; }
        }

        [JsonProperty("titleImage")]
        private TitleImage _TitleImage;

        public Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.ITitleImage TitleImage
        {
            get { return this._TitleImage; }
            set { this._TitleImage = (TitleImage)value; }
        }

        [JsonProperty("tip")]
        private Tip _Tip;

        public Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.ITip Tip
        {
            get { return this._Tip; }
            set { this._Tip = (Tip)value; }
        }

        [JsonProperty("primaryInfo")]
        private PrimaryInfo _PrimaryInfo;

        public Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IPrimaryInfo PrimaryInfo
        {
            get { return this._PrimaryInfo; }
            set { this._PrimaryInfo = (PrimaryInfo)value; }
        }

        [JsonProperty("fields")]
        private Fields _Fields;

        public Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IFields Fields
        {
            get { return this._Fields; }
            set { this._Fields = (Fields)value; }
        }

        [JsonProperty("summary")]
        private Summary _Summary;

        public Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.ISummary Summary
        {
            get { return this._Summary; }
            set { this._Summary = (Summary)value; }
        }

        [JsonProperty("actions")]
        private dynamic _Actions;

        /// <summary>
        /// The actions JSON is kept as an untyped value. The setter is empty, so only
        /// deserialization fills it.
        /// </summary>
        public dynamic Actions
        {
            get { return this._Actions; }
            set { }
        }

        [JsonProperty("groups")]
        private List<GroupInfo> _Groups;

        /// <summary>
        /// Each read copies the child list into a new List&lt;IGroupInfo&gt;. The children are the
        /// same objects, so changes to a child are visible, while adding or removing items on the
        /// result is not. Returns null when "groups" was absent.
        /// </summary>
        public List<Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IGroupInfo> Groups
        {
            get
            {
                if (this._Groups == null)
                {
                    return null;
                }

                return this._Groups.ToList<Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IGroupInfo>();
            }

            set { }
        }

        [JsonProperty("additionalInfo")]
        private AdditionalInfo _AdditionalInfo;

        public Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IAdditionalInfo AdditionalInfo
        {
            get { return this._AdditionalInfo; }
            set { this._AdditionalInfo = (AdditionalInfo)value; }
        }

        [JsonProperty("coveredTopics")]
        private CoveredTopics _coveredTopics;
        /// <summary>
        /// This property and CoveredForms ignore assignments. They return the deserialized object,
        /// or null if its key was missing.
        /// </summary>
        public Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.ICoveredTopics CoveredTopics
        {
            get { return _coveredTopics; }
            set { }
        }

        [JsonProperty("coveredForms")]
        private CoveredForms _coveredForms;
        public Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.ICoveredForms CoveredForms
        {
            get { return _coveredForms; }
            set { }
        }

        /// <summary>
        /// IsSubGroupInfo and IsSubGroup have no JsonProperty attribute and start as false.
        /// </summary>
        public bool IsSubGroupInfo { set; get; }

        public bool IsSubGroup { set; get; }
    }

    public class Header : Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IHeader
    {
        [JsonProperty("asset")]
        private CollectionAsset _Asset;

        public Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.ICollectionAsset Asset
        {
            get { return this._Asset; }
            set { this._Asset = (CollectionAsset)value; }
        }
    }
}
