/*
 * Opens a SQL Server connection with statistics turned on, makes one schema request, then prints
 * each statistic name and value the connection collected before closing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;

namespace SqlStatistics
{
    class Program
    {
        static void Main(string[] args)
        {
            SqlConnection cn = new SqlConnection("data source=localhost; " +
              "initial catalog=SampleDB; Integrated Security=SSPI;");
            cn.StatisticsEnabled = true;  //对连接是否可用进行统计检测,默认为false
            cn.Open();

            // This request gives the enabled statistics server traffic to count before they are
            // read below.
            DataTable dt = cn.GetSchema("Databases");

            Hashtable MyStat = new Hashtable(cn.RetrieveStatistics());  //检索连接统计信息
            foreach (string key in MyStat.Keys)
            {
                Console.WriteLine("{0} : {1}", key, MyStat[key]);
            }
            cn.Close();
            Console.ReadLine();
        }
    }
}
