/*
 * Maps two columns of table ZUPRGHDM, UID_CODE and ZSECURITY_RIGHT, onto EntityObject properties
 * that start as "" and 0.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// Table ZUPRGHDM: the programs
	/// </summary>
	public class ZUPRGHDMEntity : EntityObject
	{
        private string _UID_CODE = "";
        [AttributeMapping(TableName="ZUPRGHDM", ColumnName="UID_CODE")]
        public string UID_CODE
        {
            get { return _UID_CODE; }
            set {   _UID_CODE = value;  }
        }

        /// <summary>
        /// Stays 0 until assigned.
        /// </summary>
        private int _ZSECURITY_RIGHT = 0;
        [AttributeMapping(TableName="ZUPRGHDM", ColumnName="ZSECURITY_RIGHT")]
        public int ZSECURITY_RIGHT
        {
            get { return _ZSECURITY_RIGHT; }
            set {   _ZSECURITY_RIGHT = value;  }
        }
	}
}
