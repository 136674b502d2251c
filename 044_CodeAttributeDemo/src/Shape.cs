/*
 * Sample class whose table and column mappings are declared as attributes for Program to read by
 * reflection.
 */
using System;
using System.Data;

namespace CodeAttributeDemo
{	
    /// <summary>
    /// The name tblShapes is the value Program prints as the table.
    /// </summary>
    [DataTableAttribute("tblShapes")]
    class Shape
    {
        private string name = "Square";
        
        [DataColumnAttribute("Name", DbType.String)]
        public string Name 
        {
            get { return name; }
            set { name = value; }
        }        
    }
}
