/*
 * Exposes the columns of table ZNUSRDFM as properties of an EntityObject: each property wraps a
 * private backing field and carries an AttributeMapping naming the table and a column spelled like
 * the property. Getters and setters only read and write the field, with no checks or conversion,
 * so each field's initializer is what a new entity holds: "" for text, false for the bit,
 * DateTime.MinValue for dates and 0 for the int.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// Table ZNUSRDFM: user-defined data per role and program
	/// </summary>
	public class ZNUSRDFMEntity : EntityObject
	{
        /// <summary>
        /// Starts as "" rather than null, like every text column here; the setter still stores a
        /// null it is given.
        /// </summary>
        private string _ROLE_CODE = "";
        /// <summary>
        /// Every attribute in this class names the same table, ZNUSRDFM, and a ColumnName equal to
        /// its property name.
        /// </summary>
        [AttributeMapping(TableName="ZNUSRDFM", ColumnName="ROLE_CODE")]
        public string ROLE_CODE
        {
            get { return _ROLE_CODE; }
            set {   _ROLE_CODE = value;  }
        }

        private string _UID_CODE = "";
        [AttributeMapping(TableName="ZNUSRDFM", ColumnName="UID_CODE")]
        public string UID_CODE
        {
            get { return _UID_CODE; }
            set {   _UID_CODE = value;  }
        }

        private string _USRDF_CODE = "";
        [AttributeMapping(TableName="ZNUSRDFM", ColumnName="USRDF_CODE")]
        public string USRDF_CODE
        {
            get { return _USRDF_CODE; }
            set {   _USRDF_CODE = value;  }
        }

        /// <summary>
        /// Free text with no length or format check on assignment.
        /// </summary>
        private string _USRDF_DATA = "";
        [AttributeMapping(TableName="ZNUSRDFM", ColumnName="USRDF_DATA")]
        public string USRDF_DATA
        {
            get { return _USRDF_DATA; }
            set {   _USRDF_DATA = value;  }
        }

        private string _STAGEU_STATUS = "";
        [AttributeMapping(TableName="ZNUSRDFM", ColumnName="STAGEU_STATUS")]
        public string STAGEU_STATUS
        {
            get { return _STAGEU_STATUS; }
            set {   _STAGEU_STATUS = value;  }
        }

        private string _USRDF_NAME01 = "";
        [AttributeMapping(TableName="ZNUSRDFM", ColumnName="USRDF_NAME01")]
        public string USRDF_NAME01
        {
            get { return _USRDF_NAME01; }
            set {   _USRDF_NAME01 = value;  }
        }

        /// <summary>
        /// False until set; the only bool column in this class.
        /// </summary>
        private bool _ACTIVE_BIT = false;
        [AttributeMapping(TableName="ZNUSRDFM", ColumnName="ACTIVE_BIT")]
        public bool ACTIVE_BIT
        {
            get { return _ACTIVE_BIT; }
            set {   _ACTIVE_BIT = value;  }
        }

        /// <summary>
        /// Starts at DateTime.MinValue because a DateTime field cannot be null; ZCHG_DATE below
        /// starts the same way, so a fresh entity holds MinValue, not an empty date.
        /// </summary>
        private DateTime _ZADD_DATE = DateTime.MinValue;
        [AttributeMapping(TableName="ZNUSRDFM", ColumnName="ZADD_DATE")]
        public DateTime ZADD_DATE
        {
            get { return _ZADD_DATE; }
            set {   _ZADD_DATE = value;  }
        }

        /// <summary>
        /// Set independently of ZADD_DATE; nothing in this class keeps the two in step.
        /// </summary>
        private string _ZADD_USER = "";
        [AttributeMapping(TableName="ZNUSRDFM", ColumnName="ZADD_USER")]
        public string ZADD_USER
        {
            get { return _ZADD_USER; }
            set {   _ZADD_USER = value;  }
        }

        private DateTime _ZCHG_DATE = DateTime.MinValue;
        [AttributeMapping(TableName="ZNUSRDFM", ColumnName="ZCHG_DATE")]
        public DateTime ZCHG_DATE
        {
            get { return _ZCHG_DATE; }
            set {   _ZCHG_DATE = value;  }
        }

        private string _ZCHG_USER = "";
        [AttributeMapping(TableName="ZNUSRDFM", ColumnName="ZCHG_USER")]
        public string ZCHG_USER
        {
            get { return _ZCHG_USER; }
            set {   _ZCHG_USER = value;  }
        }

        /// <summary>
        /// First of six parallel text columns, ZSECURITY_CODE1 to ZSECURITY_CODE6, each starting as
        /// "" and mapped to the column of the same name.
        /// </summary>
        private string _ZSECURITY_CODE1 = "";
        [AttributeMapping(TableName="ZNUSRDFM", ColumnName="ZSECURITY_CODE1")]
        public string ZSECURITY_CODE1
        {
            get { return _ZSECURITY_CODE1; }
            set {   _ZSECURITY_CODE1 = value;  }
        }

        private string _ZSECURITY_CODE2 = "";
        [AttributeMapping(TableName="ZNUSRDFM", ColumnName="ZSECURITY_CODE2")]
        public string ZSECURITY_CODE2
        {
            get { return _ZSECURITY_CODE2; }
            set {   _ZSECURITY_CODE2 = value;  }
        }

        private string _ZSECURITY_CODE3 = "";
        [AttributeMapping(TableName="ZNUSRDFM", ColumnName="ZSECURITY_CODE3")]
        public string ZSECURITY_CODE3
        {
            get { return _ZSECURITY_CODE3; }
            set {   _ZSECURITY_CODE3 = value;  }
        }

        private string _ZSECURITY_CODE4 = "";
        [AttributeMapping(TableName="ZNUSRDFM", ColumnName="ZSECURITY_CODE4")]
        public string ZSECURITY_CODE4
        {
            get { return _ZSECURITY_CODE4; }
            set {   _ZSECURITY_CODE4 = value;  }
        }

        private string _ZSECURITY_CODE5 = "";
        [AttributeMapping(TableName="ZNUSRDFM", ColumnName="ZSECURITY_CODE5")]
        public string ZSECURITY_CODE5
        {
            get { return _ZSECURITY_CODE5; }
            set {   _ZSECURITY_CODE5 = value;  }
        }

        private string _ZSECURITY_CODE6 = "";
        [AttributeMapping(TableName="ZNUSRDFM", ColumnName="ZSECURITY_CODE6")]
        public string ZSECURITY_CODE6
        {
            get { return _ZSECURITY_CODE6; }
            set {   _ZSECURITY_CODE6 = value;  }
        }

        /// <summary>
        /// The only int column; starts at 0, and the setter accepts any int, negatives included.
        /// </summary>
        private int _ZSECURITY_RIGHT = 0;
        [AttributeMapping(TableName="ZNUSRDFM", ColumnName="ZSECURITY_RIGHT")]
        public int ZSECURITY_RIGHT
        {
            get { return _ZSECURITY_RIGHT; }
            set {   _ZSECURITY_RIGHT = value;  }
        }
	}
}
