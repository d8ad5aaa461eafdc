using System;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Services;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    #region Backing Interfaces
    /// <summary>
    /// Visual template of an asset, with the data manager its fields use to read and write values.
    /// </summary>
    public interface IAssetVisualTemplate
    {
        AssetTemplateTypes Type { get; }

        IDataManager DataManager { get; }
    }
    #endregion

    #region Enum
    /// <summary>
    /// Asset layout kinds. The index comments assume declaration order, so insert a new member only
    /// at the end or every later index shifts.
    /// </summary>
    public enum AssetTemplateTypes
    {
        /// <summary>
        /// index 0
        /// </summary>
        composite,

        /// <summary>
        /// index 1
        /// </summary>
        bulletedcomposite,

        /// <summary>
        /// index 2
        /// </summary>
        collection,

        /// <summary>
        /// index 3
        /// </summary>
        bulletedcollection,

        /// <summary>
        /// index 4
        /// </summary>
        splashcollection,

        /// <summary>
        /// index 5
        /// </summary>
        calender,

        /// <summary>
        /// index 6
        /// </summary>
        relationalcollection,

        /// <summary>
        /// index 7
        /// </summary>
        fieldcollection,


        /// <summary>
        /// index 8
        /// </summary>
        distinctions,

        /// <summary>
        /// index 9
        /// </summary>
        image,

        /// <summary>
        /// index 10
        /// </summary>
        video,

        /// <summary>
        /// index 11
        /// </summary>
        list,

        /// <summary>
        /// index 12
        /// </summary>
        text,

        /// <summary>
        /// index 13
        /// </summary>
        bulletedtext,

        /// <summary>
        /// index 14
        /// </summary>
        fancytext,

        /// <summary>
        /// index 15
        /// </summary>
        roundedbullettext,

        /// <summary>
        /// index 16
        /// </summary>
        linebullettext,

        /// <summary>
        /// index 17
        /// </summary>
        resultText,

        /// <summary>
        /// index 18
        /// </summary>
        separator,

        /// <summary>
        /// index 19
        /// </summary>
        choice,

        /// <summary>
        /// index 20
        /// </summary>
        compactchoice,

        /// <summary>
        /// index 21
        /// </summary>
        exclusivechoice,

        /// <summary>
        /// index 22
        /// </summary>
        navigationchoice,

        /// <summary>
        /// index 23
        /// </summary>
        multiinput,

        /// <summary>
        /// index 24
        /// </summary>
        multiinputcardlayout,

        /// <summary>
        /// index 25
        /// </summary>
        bullettedImage,

        /// <summary>
        /// index 26
        /// </summary>
        orderedImage,

        /// <summary>
        /// index 27
        /// </summary>
        multiselect,

        /// <summary>
        /// index 28
        /// </summary>
        input,

        /// <summary>
        /// index 29
        /// </summary>
        inputsecret,

        /// <summary>
        /// index 30
        /// </summary>
        inputmultiline,

        /// <summary>
        /// index 31
        /// </summary>
        tabulardata,

        /// <summary>
        /// index 32
        /// </summary>
        summarygridtabulardata,

        /// <summary>
        /// index 33
        /// </summary>
        showthemathtabulardata,

        /// <summary>
        /// index 34
        /// </summary>
        summary,

        /// <summary>
        /// index 35
        /// </summary>
        ordered,

        /// <summary>
        /// index 36
        /// </summary>
        action,

        /// <summary>
        /// index 37
        /// </summary>
        none,

    }
    #endregion
}
