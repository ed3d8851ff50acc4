/*
 * Maps named fields to column positions by matching each field's Title against a header array. An
 * Index of int.MinValue means the title has not been found yet. InitFromTitleArray fills in
 * indexes, AllInitialized and UninitializedFields report which titles were missing, and
 * ResetIndexes restores the unset state before a new header is matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Helpers
{
    public class FieldMapping
    {
        public string Name { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// int.MinValue is the "not found" marker, so that 0 can stay a valid column position.
        /// </summary>
        public int Index { get; set; } = int.MinValue;
        public bool Initialized
        {
            get { return Index != int.MinValue; }
        }
    }

    //===========================================================================
    [Serializable]
    public class FieldMappings : List<FieldMapping>
    {
        // Methods
        public FieldMapping FieldByName(string FieldName)
        {
            // If names repeat, the first match wins. A missing name throws rather than returning
            // null.
            var field = this.Where(f => f.Name == FieldName).FirstOrDefault();
            if (field == null)
                throw new Exception($"Field name '{FieldName}' does not exist in the list.");
            return field;
        }

        //---------------------------------------------------------------
        public FieldMapping FieldByTitle(string FieldTitle)
        {
            var field = this.Where(f => f.Title == FieldTitle).FirstOrDefault();
            if (field == null)
                throw new Exception($"Field title '{FieldTitle}' does not exist in the list.");
            return field;
        }

        //---------------------------------------------------------------
        public bool AllInitialized
        {
            // Also true for an empty list.
            get { return !this.Any(f => !f.Initialized); }
        }

        //---------------------------------------------------------------
        public void ResetIndexes()
        {
            this.ForEach(f => f.Index = int.MinValue);
        }

        //---------------------------------------------------------------
        public void InitFromTitleArray(string[] titleArray)
        {
            // A field whose title is not in the array keeps its previous Index, so call
            // ResetIndexes before matching against a different header. Example: titles
            // {"Emp","Hours","Hours"} give the field titled "Hours" index 1, because the loop
            // stops at the first match.
            foreach(FieldMapping fm in this)
            {
                for(int i=0; i<titleArray.Length; i++)
                {
                    if (fm.Title == titleArray[i])
                    {
                        fm.Index = i;
                        break;
                    }
                }
            }
        }

        //---------------------------------------------------------------
        public FieldMappings UninitializedFields
        {
            get
            {
                FieldMappings Fields = new FieldMappings();
                // The returned list holds the same FieldMapping objects, so changing them changes
                // the entries in this list too.
                Fields.AddRange(this.Where(f => !f.Initialized).ToList());
                return Fields;
            }
        }
    }
}
