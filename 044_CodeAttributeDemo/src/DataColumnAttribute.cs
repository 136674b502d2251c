using System;
using System.Data;

namespace CodeAttributeDemo
{
    /// <summary>
    /// AllowMultiple is left at its default of false, allowing one column mapping per property or
    /// field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    class DataColumnAttribute : Attribute
    {
        private string columnName = "Column";
        /// <summary>
        /// Defaults apply with the parameterless constructor: column "Column" of type String.
        /// </summary>
        private DbType dataType = DbType.String;

        public DataColumnAttribute()
        {
        }

        public DataColumnAttribute(string column, DbType dbtype)
        {
            columnName = column;
            dataType = dbtype;
        }
        public string ColumnName
        {
            get { return columnName; }
            set { columnName = value; }
        }

        public DbType DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }
    }
}
