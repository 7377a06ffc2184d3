// Part of the application server stand-in: the ERP data, held in memory, seeded from seed.xml.
using System;
using System.Collections.Generic;
using System.Data;

namespace AppServer
{
    public class Store
    {
        public readonly DataSet Data = new DataSet("Seed");

        public Store(string seedFile)
        {
            Table("SubSystem", "Guid", "Name");
            Table("SMSServices", "Guid", "SubSystemGuid", "SortCode:int", "Name", "ServiceCode", "ServiceType", "ComponentName",
                "MsgType:int", "TextExpression", "ResultFormat", "IsStart:int", "IsSendDraft:int", "AnalyseReportGuid");
            Table("SMSAlarmCondition", "Guid", "ServiceGuid", "Code:int", "ParamName", "ParamValue");
            Table("SMSAccepter", "Guid", "ServiceGuid", "UserGuid", "Name", "IsGroup:int");
            Table("User", "Guid", "Name");
            Table("UserGroup", "Guid", "Name");
            Table("UserRight", "UserGuid", "RightModelGuid", "RightText");
            Table("Report", "Guid", "ReportTypeGuid", "Code", "Name");
            Table("ReportParam", "ReportGuid", "SortNo:int", "Name");
            Table("ReportColumn", "ReportGuid", "SortNo:int", "Name", "Caption");
            Data.ReadXml(seedFile, XmlReadMode.IgnoreSchema);
            Data.AcceptChanges();
        }

        private void Table(string name, params string[] columns)
        {
            DataTable table = Data.Tables.Add(name);
            foreach (string column in columns)
            {
                string[] parts = column.Split(':');
                DataColumn dc = table.Columns.Add(parts[0], parts.Length > 1 ? typeof(int) : typeof(string));
                dc.ColumnMapping = MappingType.Attribute;
            }
        }

        /// <summary>The rows of table whose column equals value, in stored order.</summary>
        public List<DataRow> Find(string table, string column, object value)
        {
            List<DataRow> rows = new List<DataRow>();
            foreach (DataRow row in Data.Tables[table].Rows)
                if (row.RowState != DataRowState.Deleted && Equals(row[column], value))
                    rows.Add(row);
            return rows;
        }

        /// <summary>Rows sorted by an int column.</summary>
        public List<DataRow> Sorted(List<DataRow> rows, string column)
        {
            rows.Sort((a, b) => ((int)a[column]).CompareTo((int)b[column]));
            return rows;
        }
    }
}
