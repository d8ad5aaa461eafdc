/*
 * Describes one group of a view by id and type, with title, title image, tip, primary info,
 * fields, summary, covered topics and covered forms.
 */
using System;
using System.Collections.Generic;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Serializer;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    #region Backing Classes
    public interface IGroupInfo
    {
        string Id { get; set; }

        string Type { get; set; }

        ITitle Title { get; set; }

        ITitleImage TitleImage { get; set; }

        ITip Tip { get; set; }

        IPrimaryInfo PrimaryInfo { get; set; }

        IFields Fields { get; set; }

        ISummary Summary { get; set; }

        /// <summary>
        /// Actions is dynamic, so its members bind only at run time.
        /// </summary>
        dynamic Actions { get; set; }

        /// <summary>
        /// Groups holds child IGroupInfo entries, so groups nest as a tree.
        /// </summary>
        List<IGroupInfo> Groups { get; set; }

        ICoveredTopics CoveredTopics { get; set; }

        ICoveredForms CoveredForms { get; set; }

        IAdditionalInfo AdditionalInfo { get; set; }
    }
    #endregion
}
