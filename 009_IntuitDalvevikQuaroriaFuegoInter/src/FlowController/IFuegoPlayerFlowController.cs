/*
 * Controls a flow through string-based calls. Init returns an IntializationResult and Dispose
 * returns nothing; every other method returns a string and takes binding keys, expressions or
 * values, mostly as strings. Data values are read, set, formatted and validated by binding key.
 * Two events let the controller signal its host.
 */
using System;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.FlowController
{
    /// <summary>
    /// Main interface for a flow controller
    /// </summary>
    public interface IFuegoPlayerFlowController
    {
        IntializationResult Init();
        void Dispose();

        string SetFlowDefinition(string flowDefinition);

        string StartFlow();

        string DoNext(string actionName, bool validationFlag);

        string ValidateView(string actionName);

        string GetDataVal(string bindingKey);

        string GetDataType(string bindingKey);

        string SetDataVal(string bindingKey,string value);
        string SetData(string topLevelData);

        string FormatDataVal(string bindingKey, string value);

        string FormatRawValue(string format,string value);

        string GetSerializedDataModels();

        string ValidateDataVal(string bindingKey, string value);

        string SetCurrentModel(string dataModelGuid);

        string Resolve(string expression);

        string GetApplicability();

        /// <summary>
        /// indexToRemove is an int position within the collection named by collectionRef.
        /// </summary>
        string SpliceMultiInput(string collectionRef, int indexToRemove);

        string GetFuegoJSVersion();

        string Evaluate(string expression);

        event EventHandler ForceDoNextCallback;

        event EventHandler UiUpdateCallback;
    }
}
