/*
 * Holds one record of the ZNUSRDFM table as a plain property bag: seven attribute-mapped columns
 * keyed by ROLE_CODE, UID_CODE and USRDF_CODE, followed by unmapped state that travels with the
 * record. The UID02603FUI action passes instances to its model. It copies a returned instance into
 * the view when DATA_STATUS_CODE reads "Verified" or when the Exceptions list is empty, and each
 * of its handlers hands that list to the view. PK_DATA packs the three key columns into one
 * string, laid out the way the action's PICKUP branch splits it back apart.
 */
using System;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// Activity Entity Object
	/// </summary>
	public class UID02603FE : EntityObject
	{
        #region Entity mapping
        /// <summary>
        /// Every backing field starts at an empty string or false, so a new entity returns no null
        /// from these getters; the setters store whatever they are given, null included, without
        /// checks.
        /// </summary>
        private string _ROLE_CODE = "";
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

        private bool _ACTIVE_BIT = false;
        [AttributeMapping(TableName="ZNUSRDFM", ColumnName="ACTIVE_BIT")]
        public bool ACTIVE_BIT
        {
            get { return _ACTIVE_BIT; }
            set {   _ACTIVE_BIT = value;  }
        }

        /// <summary>
        /// A public field, not a property, created empty with the entity. The action reads its
        /// Count after every model call, so it must stay non-null, and zero entries is what lets a
        /// save commit.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();
        #endregion
		#region [ System ]
        /// <summary>
        /// Members from here on carry no AttributeMapping, so they travel with the entity without
        /// naming a ZNUSRDFM column.
        /// </summary>
        private string _DATA_ATVT_CODE	= "";
        public  string DATA_ATVT_CODE
        {
            get { return _DATA_ATVT_CODE; }
            set { this._DATA_ATVT_CODE = value;
            }
        }

        /// <summary>
        /// Starts as "Unproven"; OnRetrieve in the action takes a retrieved entity into the view
        /// only once this equals exactly "Verified", a case-sensitive string comparison.
        /// </summary>
        private string _DATA_STATUS_CODE = "Unproven";
        public  string DATA_STATUS_CODE
        {
            get { return _DATA_STATUS_CODE; }
            set { this._DATA_STATUS_CODE = value;
            }
        }

        private string _ATVT_CODE	= "";
        public  string ATVT_CODE
        {
            get { return _ATVT_CODE; }
            set { this._ATVT_CODE = value;
            }
        }

        private string _P_DATA = "";
        public string P_DATA
        {
            get { return _P_DATA; }
            set { this._P_DATA = value; }
        }

        private Wxf _Wxf	= new Wxf();
        public  Wxf Wxf
        {
            get { return _Wxf; }
            set { this._Wxf = value; }
        }

        /// <summary>
        /// Computed on each read, never stored. Each key column is prefixed with its name and "=",
        /// passed through Base64Encoder, and the three pieces are joined with "|" in ROLE_CODE,
        /// UID_CODE, USRDF_CODE order. For keys "A", "B", "C" the result is the encodings of
        /// "ROLE_CODE=A", "UID_CODE=B" and "USRDF_CODE=C" with "|" between them.
        /// </summary>
        public string PK_DATA
        {
            get { return Framework.Util.ZZGeneral.Base64Encoder("ROLE_CODE=" + this.ROLE_CODE) 
                            + "|" + Framework.Util.ZZGeneral.Base64Encoder("UID_CODE=" + this.UID_CODE)
                            + "|" + Framework.Util.ZZGeneral.Base64Encoder("USRDF_CODE=" + this.USRDF_CODE);
            }
        }

        private string _USECURITY_CODE1		= "";
        public  string USECURITY_CODE1
        {
            get { return _USECURITY_CODE1; }
            set { this._USECURITY_CODE1 = value;
            }
        }

        private string _USECURITY_CODE2		= "";
        public  string USECURITY_CODE2
        {
            get { return _USECURITY_CODE2; }
            set { this._USECURITY_CODE2 = value;
            }
        }

        private string _USECURITY_CODE3		= "";
        public  string USECURITY_CODE3
        {
            get { return _USECURITY_CODE3; }
            set { this._USECURITY_CODE3 = value;
            }
        }

        private string _USECURITY_CODE4		= "";
        public  string USECURITY_CODE4
        {
            get { return _USECURITY_CODE4; }
            set { this._USECURITY_CODE4 = value;
            }
        }

        private string _USECURITY_CODE5		= "";
        public  string USECURITY_CODE5
        {
            get { return _USECURITY_CODE5; }
            set { this._USECURITY_CODE5 = value;
            }
        }

        private string _USECURITY_CODE6		= "";
        public  string USECURITY_CODE6
        {
            get { return _USECURITY_CODE6; }
            set { this._USECURITY_CODE6 = value;
            }
        }

        /// <summary>
        /// Defaults to 50 and, like the six codes above it, accepts any value with no range check.
        /// </summary>
        private int _USECURITY_RIGHT	= 50;
        public  int USECURITY_RIGHT
        {
            get { return _USECURITY_RIGHT; }
            set { this._USECURITY_RIGHT = value;
            }
        }

        /// <summary>
        /// The audit dates are kept as strings, so no date format is enforced here.
        /// </summary>
        private string _UZADD_DATE = "";
        /// <summary>
        /// 製作日期
        /// </summary>
        public string UZADD_DATE
        {
            get { return _UZADD_DATE; }
            set { this._UZADD_DATE = value; }
        }

        private string _UZADD_USER = "";
        /// <summary>
        /// 製作者
        /// </summary>
        public string UZADD_USER
        {
            get { return _UZADD_USER; }
            set { this._UZADD_USER = value; }
        }

        private string _UZCHG_DATE = "";
        /// <summary>
        /// 修改日期
        /// </summary>
        public string UZCHG_DATE
        {
            get { return _UZCHG_DATE; }
            set { this._UZCHG_DATE = value; }
        }

        private string _UZCHG_USER = "";
        /// <summary>
        /// 修改者
        /// </summary>
        public string UZCHG_USER
        {
            get { return _UZCHG_USER; }
            set { this._UZCHG_USER = value; }
        }
        #endregion

	}
}
