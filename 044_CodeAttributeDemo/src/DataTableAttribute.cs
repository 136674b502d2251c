using System;

namespace CodeAttributeDemo
{
    /// <summary>
    /// AllowMultiple=false keeps one table name per class, so Program can read index 0.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple=false)]
    class DataTableAttribute : Attribute
    {
        /// <summary>
        /// Used when the parameterless constructor is chosen and TableName is never set.
        /// </summary>
        private string tableName = "Table";

        // parameterless constructor
        public DataTableAttribute()
        {
        }

        // a constructor with a parameter
        public DataTableAttribute(string initTable)
        {
            tableName = initTable;
        }

        public string TableName
        {
            get { return tableName; }
            set { tableName = value; }
        }
    }
}
