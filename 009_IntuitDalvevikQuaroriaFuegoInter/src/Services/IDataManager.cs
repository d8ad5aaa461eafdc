/*
 * Works with the data model behind a flow by binding key: it reads, sets, validates and formats
 * values, and looks up data types. Calls that set, validate, format, sync or splice return
 * SetDataValueResult, while lookups return their own types. It also resolves and evaluates
 * expressions, switches the current model, and syncs or saves through a FlowRequest.
 */
using System;
using System.Collections.Generic;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.FlowController;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Services
{
   
    public interface IDataManager
    {
        string GetDataValue(string bindingKey);

        SetDataValueResult ValidateDataVal(string bindingKey, string value);

        IList<IList<string>> GetSummaryDataValues(string binding, List<string> models, ISummary summary);

        IViewDefinition GetSummaryRowDetails(string actionName);

        
        SetDataValueResult SetDataValue(string bindingKey, string value);

        
        SetDataValueResult FormatDataValue(string bindingKey, string value);

        
        SetDataValueResult FormatRawValue(string formar, string value);

        
        IDataType GetDataType(string bindingKey);
        
        
        bool SetCurrentModel(string model);

        
        string Resolve(string expression);

        
        string GetSerializedDataModels();

        SetDataValueResult DataSync(FlowRequest request);


        /// <summary>
        /// indexToRemove is an int position within the collection named by collectionRef.
        /// </summary>
        SetDataValueResult SpliceMultiInput(string collectionRef, int indexToRemove);


        dynamic GetApplicability();


    /// <summary>
    /// Returns the version of FuegoJS
    /// </summary>
    /// <returns></returns>
        dynamic GetFuegoJSVersion();

        /// <summary>
        /// Returns the version of UXPlayer
        /// </summary>
        /// <returns></returns>
        dynamic GetUXPlayerVersion();

        string Evaluate(string expression);

        bool Save(FlowRequest request);
    }

    /// <summary>
    /// Pairs a success flag with a content string. As a struct it is copied on assignment, and its
    /// default has Status false and Content null.
    /// </summary>
    public struct SetDataValueResult
    {
        public bool Status;

        public String Content;
    }
}
