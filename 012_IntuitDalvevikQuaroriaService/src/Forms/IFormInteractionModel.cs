/*
 * Connects form views to form data: views push edited values, request refreshed values and listen
 * for changes through an event, track the active field, and work with tables, copy attributes and
 * field navigation. Most members find a value by a form address string plus a field index and an
 * element index, so callers keep those three together as one coordinate. Table members replace the
 * field index with a table index and a row index.
 */
using System;
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    public interface IFormInteractionModel
    {
        #region Push interface

        /// <summary>
        /// There is one overload for string values and one for bool values, so a bool value is
        /// pushed as a bool without first being turned into text.
        /// </summary>
        void PushFinalValue(string formAddress, int fieldIndex, int elementIndex, string finalValue);
        void PushFinalValue(string formAddress, int fieldIndex, int elementIndex, bool finalValue);

        #endregion

        #region Request interface

        /// <summary>
        /// RequestValueUpdate takes the same FormFieldValueEventArgs type that FieldValueChanged
        /// carries, so a request and the change notification share one shape of data.
        /// </summary>
        event EventHandler<FormFieldValueEventArgs> FieldValueChanged;
        void RequestValueUpdate(FormFieldValueEventArgs valueArgs);

        #endregion

        #region Context interface

        void SetActiveContext(string formAddress, int fieldIndex, int elementIndex);
        string GetActiveContext();

        #endregion

        #region Help interface

        /// <summary>
        /// Request the HelpAddress associated with the specified form. 
        /// There is currently no known use case to request the filing instructions passing the fieldIndex and elementIndex parameters.
        /// As a result, this method currently returns the form-level filing instructions.
        /// </summary>
        string GetHelpAddress(string formAddress);

        #endregion

        #region Table interface

        /// <summary>
        /// Each Can query takes the same arguments as its matching action. DeleteTableRow and
        /// SortTable return void, so their Can query is the only way to learn in advance whether
        /// they apply.
        /// </summary>
        bool CanInsertTableRow(string formAddress, int tableIndex, int rowIndex);
        bool InsertTableRow(string formAddress, int tableIndex, int rowIndex);
        int GetNumberTableRows(string formAddress, int tableIndex);
        /// <summary>
        /// This overload has no row index, so the row position is left to the implementation.
        /// </summary>
        bool InsertTableRow(string formAddress, int tableIndex);
        void DeleteTableRow(string formAddress, int tableIndex, int rowIndex);
        bool CanDeleteTableRow(string formAddress, int tableIndex, int rowIndex);
        void SortTable(string formAddress, int tableIndex);
        bool CanSortTable(string formAddress, int tableIndex);

        #endregion

        #region Copy/Paste interface
        FieldCopyContextAttributes GetEditFieldAttributes(string formAddress, int fieldIndex, int elementIndex);
        void SetEditFieldAttributes(FieldCopyContextAttributes copyAttributes,
                                    string formAddress, int fieldIndex, int elementIndex);
        #endregion

        #region GetFields
        List<FieldDescriptor> GetFormFields(string formAddress);
        FieldDescriptor GetFirstField(string formAddress);
        FieldDescriptor GetFirstAssociatedField(string formAddress, FieldDescriptor startingPoint);
        FieldDescriptor GetNextField(string formAddress, FieldDescriptor startingPoint);
        FieldDescriptor GetPreviousField(string formAddress, FieldDescriptor startingPoint);
        /// <summary>
        /// Navigation starts from a FieldDescriptor rather than from indexes. The direction is a
        /// bare int, with flags that limit the search to error fields and allow wrapping.
        /// </summary>
        FieldDescriptor GetFieldInDirection(string formAddress, FieldDescriptor startingPoint, 
                                            int fieldDirection, bool bOnlyErrors, bool bWraps);
        #endregion

        #region Guide Me - ZoomSmallTheme
        bool CanExecuteGuideMe();
        void ExecuteGuideMe();
        #endregion
    }
}
