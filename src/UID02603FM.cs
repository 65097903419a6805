/*
 * Reads and maintains rows of the ZNUSRDFM table, each identified by the three keys ROLE_CODE,
 * UID_CODE and USRDF_CODE. Initialize must run first, because it copies the base class's
 * ZZLiveBlock, Trans and ZZLOGON_ID into every helper. Each public operation that touches data
 * first checks a document right for "UID02603F". Failures are not thrown: they are added as
 * LogisticException entries to the entity's Exceptions list, and the same entity is returned.
 * AddNew and Update go through Verify, which checks UID_CODE against ZUPRGHDM. Search fills a Wxf
 * grid from the configured query, while Retrieves steps through single records ordered by
 * USRDF_CODE.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;

using Dot.StreamObject;
using Ixlelin;
using Ixlelin.Entity;

namespace Ixlelin.UserPanel {
	public class UID02603FM : BLogic
	{
		
		/// <summary>
		/// Used only as the tag in the ZZTrace.Debug calls inside Retrieves.
		/// </summary>
		private const string ZFILE_NAME = "UID02603FM";
		private const string IXLELIN_EDITION = "MIN";
		
        /// <summary>
        /// Scratch fields shared by Verify, Update and Delete. Each method assigns them before use,
        /// so no value is read back from an earlier call.
        /// </summary>
        private CriteriaRetrieve objRetrieveEntity;
		private List<EntityObject> objEntityContainer;
        private Condition objCondition;
        /// <summary>
        /// These helpers are created here but hold no transaction or logon until Initialize assigns
        /// them.
        /// </summary>
        private ZZDefault objDefault = new ZZDefault();
        private ZZDataPermission _DataPermission = new ZZDataPermission();
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        private ZZSetting _Setting = new ZZSetting();
        private XConvert _Convert = new XConvert();
	
        #region UID02603FM : constructor method
        public UID02603FM()
        {
            // objDefault gets its UID_CODE here, before Initialize gives it the live block,
            // transaction and logon id it needs for getDefault.
            objDefault.UID_CODE = "UID02603F";
        }
        #endregion
        #region Initialize : initialize class method
        /// <summary>
        /// Wires the inherited ZZLiveBlock, Trans and ZZLOGON_ID into each helper, so it has to be
        /// called after the base class sets them and before any other method. _DataPermission is
        /// left pointed at ZNUSRDFM. Verify switches it to another table only briefly and then
        /// switches it back.
        /// </summary>
        public void Initialize()
        {
            objDefault.ZZLiveBlock = ZZLiveBlock;
            objDefault.Trans = Trans;
            objDefault.ZZLOGON_ID = ZZLOGON_ID;

            _Convert.ZZLiveBlock = ZZLiveBlock;
            _Convert.Trans = Trans;

            _DataPermission.ZZLiveBlock = ZZLiveBlock;
            _DataPermission.Trans = Trans;
            _DataPermission.TABLE_NAME = "ZNUSRDFM";
            _DataPermission.ZZLOGON_ID = ZZLOGON_ID;
            // Works out the data access rights for ZNUSRDFM once, up front. AddNew runs it again
            // before reading ACCESS_AUTH.
            _DataPermission.DataAccessRight();

            _DocsPermission.ZZLiveBlock = ZZLiveBlock;
            _DocsPermission.Trans = Trans;

            _Setting.ZZLOGON_ID = ZZLOGON_ID;
            _Setting.Trans = Trans;
        }
        #endregion
        #region Verify : verify entity method
        #region Verify Single Entity
        /// <summary>
        /// Checks all three keys and records a DataMiss for each one that is missing, rather than
        /// stopping at the first. When UID_CODE is present, it also looks it up in ZUPRGHDM under
        /// data permission. A DataNotFd is added if no row comes back or the row is not Verified.
        /// The entity passed in is changed in place and returned.
        /// </summary>
        public UID02603FE Verify(UID02603FE _Entity)
        {
            // Trimming before the empty checks means a key made only of spaces counts as missing,
            // and the trimmed value is what later queries use.
            _Entity.ROLE_CODE = _Entity.ROLE_CODE.Trim();
            _Entity.UID_CODE = _Entity.UID_CODE.Trim();
            _Entity.USRDF_CODE = _Entity.USRDF_CODE.Trim();

            if (Dot.StreamObject.Util.IsNullOrEmpty(_Entity.ROLE_CODE))
            {
                _Entity.Exceptions.Add(new LogisticException("ROLE_CODE", "DataMiss", ""));
            }
            if (Dot.StreamObject.Util.IsNullOrEmpty(_Entity.UID_CODE))
            {
                _Entity.Exceptions.Add(new LogisticException("UID_CODE", "DataMiss", ""));
            }
            if (Dot.StreamObject.Util.IsNullOrEmpty(_Entity.USRDF_CODE))
            {
                _Entity.Exceptions.Add(new LogisticException("USRDF_CODE", "DataMiss", ""));
            }

            // The lookup is skipped when UID_CODE is empty, so a missing UID_CODE gives one
            // DataMiss and no extra DataNotFd.
            if (!Dot.StreamObject.Util.IsNullOrEmpty(_Entity.UID_CODE))
            {
                objRetrieveEntity = new CriteriaRetrieve(typeof(ZUPRGHDMEntity));
                objRetrieveEntity.Top = 1;
                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("UID_CODE", _Entity.UID_CODE);
                // TABLE_NAME is ZUPRGHDM only while the permission filter is added to this
                // condition. It is then set back to ZNUSRDFM, which the later Retrieves, Update
                // and Delete filters rely on.
                _DataPermission.TABLE_NAME = "ZUPRGHDM";
                _DataPermission.AccessCondition(objCondition);
                _DataPermission.TABLE_NAME = "ZNUSRDFM";
                objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
                if (objEntityContainer.Count == 0 )
                {
                    _Entity.Exceptions.Add(new LogisticException("UID_CODE", "DataNotFd", _Entity.UID_CODE));
                }
                else
                {
                    ZUPRGHDMEntity entityMaster = (ZUPRGHDMEntity) objEntityContainer[0];
                    if (entityMaster.Verified)
                    {
                        // The stored UID_CODE replaces the caller's value, so the spelling saved
                        // by AddNew and Update comes from ZUPRGHDM.
                        _Entity.UID_CODE = entityMaster.UID_CODE;
                    }
                    else
                    {
                        _Entity.Exceptions.Add(new LogisticException("UID_CODE", "DataNotFd", _Entity.UID_CODE));
                    }
				}
                
            }

            return _Entity;
        }
        #endregion Verify Single Entity
        #region Verify Multiple Entities
        /// <summary>
        /// Verifies each entity in input order and returns a new list holding the same instances.
        /// An empty input gives an empty list, and each entity carries its own Exceptions.
        /// </summary>
        public List<UID02603FE> Verify(List<UID02603FE> _Entitys)
        {
            List<UID02603FE> listBLogic = new List<UID02603FE>();
            foreach (UID02603FE objEntity in _Entitys)
            {
                listBLogic.Add(Verify(objEntity));
            }
            return listBLogic;
        }
        #endregion Verify Multiple Entities
        #endregion Verify : verify entity method
        #region Default : default initail value method
        #region Default Single Entity
        /// <summary>
        /// Passes each of the seven editable fields, with its current value, to
        /// objDefault.getDefault and stores whatever comes back. The key fields are included.
        /// </summary>
        public UID02603FE Default(UID02603FE _Entity)
		{
			_Entity.ROLE_CODE = objDefault.getDefault("ROLE_CODE", _Entity.ROLE_CODE);
			_Entity.UID_CODE = objDefault.getDefault("UID_CODE", _Entity.UID_CODE);
			_Entity.USRDF_CODE = objDefault.getDefault("USRDF_CODE", _Entity.USRDF_CODE);
			_Entity.USRDF_DATA = objDefault.getDefault("USRDF_DATA", _Entity.USRDF_DATA);
			_Entity.STAGEU_STATUS = objDefault.getDefault("STAGEU_STATUS", _Entity.STAGEU_STATUS);
			_Entity.USRDF_NAME01 = objDefault.getDefault("USRDF_NAME01", _Entity.USRDF_NAME01);
			_Entity.ACTIVE_BIT = objDefault.getDefault("ACTIVE_BIT", _Entity.ACTIVE_BIT);

			return _Entity;
		}
        #endregion Default Single Entity
        #region Default Multiple Entities
        /// <summary>
        /// Same pattern as the list form of Verify: the same instances, in order, in a new list.
        /// </summary>
        public List<UID02603FE> Default(List<UID02603FE> _Entitys)
        {
            List<UID02603FE> listBLogic = new List<UID02603FE>();
            foreach (UID02603FE objEntity in _Entitys)
            {
                listBLogic.Add(Default(objEntity));
            }
            return listBLogic;
        }
        #endregion Default Multiple Entities
        #endregion Default : default initail value method
        #region Search Method
        /// <summary>
        /// After the ACCESS right check, builds the SQL for the stored query QID02603F and adds up
        /// to three filters taken from the request data. It then reads the rows into a Wxf grid
        /// whose columns follow the query's attribute mappings, tagging each row with a PK_DATA
        /// string built from its key columns.
        /// </summary>
        public UID02603FE Search(XEventArgs objEventArgs, UID02603FE _Entity)
        {
            // Data Permission
            if (!_DocsPermission.AccessRight("UID02603F", ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02603F", "NotAccessRight", ""));
                return _Entity;
            }
            ZZSQLStatement objZZSQLStatement = new ZZSQLStatement();
            objZZSQLStatement.Trans = Trans;
            objZZSQLStatement.UID_CODE = "UID02603F";
            objZZSQLStatement.ZZLiveBlock = ZZLiveBlock;

            // Restrict is one more than the requested Top, while the reader below is capped at Top
            // itself. For example, Top 50 gives Restrict 51 and objRows.Top 50.
            objZZSQLStatement.Restrict = objEventArgs.Top + 1;

            objZZSQLStatement.Process("QID02603F");

            ZZQLite objZZQLite = objZZSQLStatement.oZZQLite;

            // Each filter pairs the value stored under key Tn with the value stored under key Vn
            // in the request data, passed to AddXWhereClause with an empty first argument.
            objZZQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
            objZZQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
            objZZQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);

            objZZQLite.Make();

            QueryRows objRows = new QueryRows(Trans);
            objRows.CommandText = objZZQLite.SQLStatement;
            objRows.Top = objEventArgs.Top;
            objRows.Open();

            // All columns must be declared, and XDeclareFinal called, before the first AddNew adds
            // a row.
            Wxf objWxf = new Wxf();
            objWxf.XDeclareStart();
            ZZCOLUMN _Column;
            String strPK_DATA;
            Object valObject;
            int K;
            foreach (AttributeMapping objMap in objZZQLite.AttributeMappings)
            {
                objWxf.XDeclare(objMap);
            }    
            objWxf.XDeclareFinal();
            // A single ZZCOLUMN is reused for every cell. getDefault reloads its metadata for each
            // mapping before PK_COLUMN_BIT is read.
            _Column = new ZZCOLUMN();
            _Column.Trans = Trans;
            while (!objRows.EOF)
            {
                strPK_DATA = "";
                objWxf.AddNew();
                K = 0;
                foreach (AttributeMapping objMap in objZZQLite.AttributeMappings)
                {
                    // Values are read by position, so the order of AttributeMappings has to match
                    // the column order of the generated SELECT.
                    valObject = objRows[K];
                    objWxf[objMap.Name] = valObject;
                    _Column.getDefault(objMap.TableName, objMap.ColumnName);
                    if (_Column.PK_COLUMN_BIT)
                    {
                        if (strPK_DATA != "")
                        {
                            strPK_DATA += "|";
                        }
                        // Each key column becomes Base64 of "COLUMN=value", and the parts are
                        // joined with "|". For example, ROLE_CODE=A and USRDF_CODE=X give
                        // Base64("ROLE_CODE=A")|Base64("USRDF_CODE=X"). The Base64 alphabet has no
                        // "|", so the separator cannot appear inside a part.
                        strPK_DATA += ZZGeneral.Base64Encoder(objMap.ColumnName + "=" + valObject);
                    }
                    K++;
                }
                objWxf.PK_DATA = strPK_DATA;
                // Update commits the current grid row, and MoveNext advances the reader until EOF
                // ends the loop.
                objWxf.Update();
                objRows.MoveNext();
            }    
            
            objRows.Close();

            _Entity.Wxf = objWxf;
            return _Entity;
        }
        #endregion Search Method
        #region Retrieves Method
        /// <summary>
        /// Picks filters and ordering from UDEF_CODE and runs the query under data permission. Only
        /// the first returned row is copied into the entity. An empty result turns into an
        /// exception or a status, depending on the mode.
        /// </summary>
        public UID02603FE Retrieves(XEventArgs objEventArgs, UID02603FE _Entity)
        {
            // Data Permission
            if (!_DocsPermission.AccessRight("UID02603F", ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02603F", "NotAccessRight", ""));
                return _Entity;
            }
            CriteriaRetrieve objRetrieveEntity = new CriteriaRetrieve(typeof(ZNUSRDFMEntity));
            objRetrieveEntity.Top = objEventArgs.Top;
            objCondition = objRetrieveEntity.NewCondition();

            // The ZZOrderByAsc setting decides the sort direction. Every branch orders by
            // USRDF_CODE, either with this flag or with its inverse.
            Boolean bolOrderBy = _Setting.getBoolean("ZZOrderByAsc", "YES");
            switch (objEventArgs.UDEF_CODE)
            {
                case "FIRST":
                    // FIRST and LAST use opposite directions, so the first row returned is one end
                    // of the list or the other.
                    objRetrieveEntity.OrderBy("USRDF_CODE", bolOrderBy);
                    break;
                case "LAST":
                    objRetrieveEntity.OrderBy("USRDF_CODE", !bolOrderBy);
                    break;
                // NEXT compares against P_DATA when it is set, otherwise against the current
                // USRDF_CODE. The comparison is strict and follows the sort direction. For
                // example, in ascending order with current "B", the condition is > "B", sorted
                // ascending, so "C" comes first.
                case "NEXT":
                    if (_Entity.P_DATA == "")
                    {
                        if (bolOrderBy)
                        {
                            objCondition.GreaterThan("USRDF_CODE", _Entity.USRDF_CODE);
                        }
                        else
                        {
                            objCondition.LessThan("USRDF_CODE", _Entity.USRDF_CODE);
                        }
                    }
                    else
                    {
                        if (bolOrderBy)
                        {
                            objCondition.GreaterThan("USRDF_CODE", _Entity.P_DATA);
                        }
                        else
                        {
                            objCondition.LessThan("USRDF_CODE", _Entity.P_DATA);
                        }
                    }
                    objRetrieveEntity.OrderBy("USRDF_CODE", bolOrderBy);
                    break;
                // PREV flips both the comparison and the order, so the nearest earlier code comes
                // first. For example, in ascending order with current "C", the condition is < "C",
                // sorted descending, giving "B". Only USRDF_CODE is used here, never P_DATA.
                case "PREV":
                    if (bolOrderBy)
                    {
                        objCondition.LessThan("USRDF_CODE", _Entity.USRDF_CODE);
                    }
                    else
                    {
                        objCondition.GreaterThan("USRDF_CODE", _Entity.USRDF_CODE);
                    }
                    objRetrieveEntity.OrderBy("USRDF_CODE", !bolOrderBy);
                    break;
                case "CANCEL":
                    objRetrieveEntity.OrderBy("USRDF_CODE", bolOrderBy);
                    break;
                // LOOKUP_COLUMN_NAME holds column names separated by ";". Appending ";" before
                // Split adds a trailing empty element, so "A;B" splits into "A", "B" and "", and
                // the loop runs three times.
                case "LOOKUP":
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + (objEventArgs.Data["LOOKUP_COLUMN_NAME"]));
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + (objEventArgs.Data["LOOKUP_DATA"]));

                    String[] strColNames;
                    String strAtt = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
                    String strVal = objEventArgs.Data["LOOKUP_DATA"];
                    strAtt += ";";
                    strColNames = strAtt.Split(';');

                    String strColNam;  
                    Condition objConditionLOOK;
                    for (int jx = 0; jx < strColNames.Length; jx++)
                    {
                        strColNam = strColNames[jx];
                        // When the request data has more than one entry, each column's expression
                        // goes into its own new sub-condition of objCondition. Otherwise it is
                        // added to objCondition directly.
                        if (objEventArgs.Data.Count > 1)
                        {
                            objConditionLOOK = objCondition.NewCondition();
                            objConditionLOOK.Expression(strColNam, strVal);
                        }
                        else
                        {
                            objCondition.Expression(strColNam, strVal);
                        }
                    }
                    objRetrieveEntity.OrderBy("USRDF_CODE", bolOrderBy);
                    break;
                // ACTIVETAB and the default case add an equality test only for keys that are not
                // empty. With all three empty there is no key filter, so the first record in sort
                // order is returned.
                case "ACTIVETAB":
                    if (_Entity.ROLE_CODE != "")
                    {
                        objCondition.Equals("ROLE_CODE", _Entity.ROLE_CODE);
                    }
                    if (_Entity.UID_CODE != "")
                    {
                        objCondition.Equals("UID_CODE", _Entity.UID_CODE);
                    }
                    if (_Entity.USRDF_CODE != "")
                    {
                        objCondition.Equals("USRDF_CODE", _Entity.USRDF_CODE);
                    }
                    objRetrieveEntity.OrderBy("USRDF_CODE", bolOrderBy);
                    break;
                default:
                    if (_Entity.ROLE_CODE != "")
                    {
                        objCondition.Equals("ROLE_CODE", _Entity.ROLE_CODE);
                    }
                    if (_Entity.UID_CODE != "")
                    {
                        objCondition.Equals("UID_CODE", _Entity.UID_CODE);
                    }
                    if (_Entity.USRDF_CODE != "")
                    {
                        objCondition.Equals("USRDF_CODE", _Entity.USRDF_CODE);
                    }
                    objRetrieveEntity.OrderBy("USRDF_CODE", bolOrderBy);
                    break;
            }
            // The data permission filter is added after the switch, so every mode is restricted by
            // it.
            _DataPermission.AccessCondition(objCondition);
            List<ZNUSRDFMEntity> objEntitys = Trans.RetrieveEntitys<ZNUSRDFMEntity>(objRetrieveEntity);
            ZZTrace.Debug(ZFILE_NAME, "...123456...[" + objEntitys.Count);
            // When nothing is found: NEXT gives DataEOF, PREV gives DataBOF, and FIRST or LAST
            // give DataBlank. LOOKUP and ACTIVETAB leave the entity untouched with no exception.
            // CANCEL only sets DATA_STATUS_CODE to Verified, and any other code changes nothing.
            if (objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
            {
                _Entity.Exceptions.Add(new LogisticException("USRDF_CODE", "DataEOF", "DataEOF"));
                return _Entity;
            }
            else if (objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
            {
                _Entity.Exceptions.Add(new LogisticException("USRDF_CODE", "DataBOF", "DataBOF"));
                return _Entity;
            }
            else if (objEntitys.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
            {
                _Entity.Exceptions.Add(new LogisticException("USRDF_CODE", "DataBlank", "DataBlank"));
                return _Entity;
            }
            else if (objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
            { }
            else if (objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
            { 
            }
            else if (objEntitys.Count == 0)
            {
                if (objEventArgs.UDEF_CODE == "CANCEL")
                {
                    _Entity.DATA_STATUS_CODE = "Verified";
                }
            }
            else
            {
                // Only the first row is used, even when Top allows more. Dates go through _Convert
                // as strings, and the Z-prefixed audit and security fields are copied into their
                // U-prefixed counterparts.
                ZNUSRDFMEntity objEntity = objEntitys[0];
				ZZTrace.IXLELIN_DEBUG_LOG = true;

                _Entity.ROLE_CODE = objEntity.ROLE_CODE;
                _Entity.UID_CODE = objEntity.UID_CODE;
                _Entity.USRDF_CODE = objEntity.USRDF_CODE;
                _Entity.USRDF_DATA = objEntity.USRDF_DATA;
                _Entity.STAGEU_STATUS = objEntity.STAGEU_STATUS;
                _Entity.USRDF_NAME01 = objEntity.USRDF_NAME01;
                _Entity.ACTIVE_BIT = objEntity.ACTIVE_BIT;
                _Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
                _Entity.UZADD_USER = objEntity.ZADD_USER;
                _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
                _Entity.UZCHG_USER = objEntity.ZCHG_USER;
                _Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
                _Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
                _Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
                _Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
                _Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
                _Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;
                _Entity.DATA_STATUS_CODE = "Verified";
            }
            return _Entity;
            
        }
        #endregion Retrieves Method
        #region AddNew Method
        /// <summary>
        /// Needs the ADDNEW right, then runs Verify and stops on any exception. A ZNUSRDFM row that
        /// already has the same three keys gives DataExist. Otherwise the new row is stamped with
        /// the add date, the user and the security codes, saved, and the entity is marked Verified.
        /// </summary>
        public UID02603FE AddNew(UID02603FE _Entity)
        {
            //Access Right
            if (!_DocsPermission.AccessRight("UID02603F", ZZLOGON_ID, "ADDNEW"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02603F", "NotAddnewRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "ADDNEW";
            _Entity = Verify(_Entity);
            //####### Verify #######
            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }
            ZNUSRDFMEntity objEntity = new ZNUSRDFMEntity();

            objEntity.ROLE_CODE = _Entity.ROLE_CODE;
            objEntity.UID_CODE = _Entity.UID_CODE;
            objEntity.USRDF_CODE = _Entity.USRDF_CODE;
            // RetrieveEntity fills objEntity in place, and Verified becoming true there means a
            // row with these keys already exists.
            Trans.RetrieveEntity(objEntity);
            if (objEntity.Verified)
            {
                _Entity.Exceptions.Add(new LogisticException("USRDF_CODE", "DataExist", _Entity.USRDF_CODE));
                return _Entity;
            }
            objEntity.ZADD_DATE = DateTime.Now;
            objEntity.ZADD_USER = ZZLOGON_ID;
            // TABLE_NAME is set explicitly, and the rights are recomputed, before ACCESS_AUTH is
            // read. This ensures the security codes stored on the new row are those for ZNUSRDFM.
            _DataPermission.TABLE_NAME = "ZNUSRDFM";
            _DataPermission.DataAccessRight();
            objEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
            objEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
            objEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
            objEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
            objEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
            objEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
            objEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");

            // The audit and security values are copied back before the save, so the caller sees
            // what was written.
            _Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
            _Entity.UZADD_USER = objEntity.ZADD_USER;
            _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
            _Entity.UZCHG_USER = objEntity.ZCHG_USER;
            _Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
            _Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
            _Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
            _Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
            _Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
            _Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;

			objEntity.ROLE_CODE = _Entity.ROLE_CODE; 
			objEntity.UID_CODE = _Entity.UID_CODE; 
			objEntity.USRDF_CODE = _Entity.USRDF_CODE; 
			objEntity.USRDF_DATA = _Entity.USRDF_DATA; 
			objEntity.STAGEU_STATUS = _Entity.STAGEU_STATUS; 
			objEntity.USRDF_NAME01 = _Entity.USRDF_NAME01; 
			objEntity.ACTIVE_BIT = _Entity.ACTIVE_BIT; 
            // Keys and editable fields are assigned just before SaveChanges writes the new row.
            Trans.SaveChanges(objEntity);

            _Entity.DATA_STATUS_CODE = "Verified";
            return _Entity;
        }
        #endregion AddNew Method
        #region Update Method
        /// <summary>
        /// Needs the UPDATE right. Empty keys and Verify problems are gathered first, and any
        /// exception stops the method. The row is then found by all three keys under the update
        /// permission filter. Its change stamp and editable fields are written, and the stored
        /// audit values are copied back to the entity.
        /// </summary>
        public UID02603FE Update(UID02603FE _Entity)
        {
            //Access Right
            if (!_DocsPermission.AccessRight("UID02603F", ZZLOGON_ID, "UPDATE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02603F", "NotUpdateRight", ""));
                return _Entity;
            }
            _Entity.ATVT_CODE = "UPDATE";

            // These checks compare with "" before Verify trims the keys. A key made of spaces
            // passes here, but Verify then reports it as missing.
            if (_Entity.ROLE_CODE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("ROLE_CODE", "DataMiss", ""));
            }
            if (_Entity.UID_CODE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("UID_CODE", "DataMiss", ""));
            }
            if (_Entity.USRDF_CODE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("USRDF_CODE", "DataMiss", ""));
            }
            _Entity = Verify(_Entity);
            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }
            //####### Find Document for Update ########
            objRetrieveEntity = new CriteriaRetrieve(typeof(ZNUSRDFMEntity));
            objCondition = objRetrieveEntity.NewCondition();
            objCondition.Equals("ROLE_CODE", _Entity.ROLE_CODE);
            objCondition.Equals("UID_CODE", _Entity.UID_CODE);
            objCondition.Equals("USRDF_CODE", _Entity.USRDF_CODE);
            // UpdateCondition adds the permission filter, so a row the user may not change is not
            // returned. It is reported as DataNotFd, just like a row that does not exist.
            _DataPermission.UpdateCondition(objCondition);
            EntityObject objTemperEntity = Trans.RetrieveEntity(objRetrieveEntity);
            if (objTemperEntity != null)
            {
                ZNUSRDFMEntity objEntity = (ZNUSRDFMEntity)objTemperEntity;
                if (objEntity.Verified)
                {
                    // Only the change date and change user are stamped. ZADD_DATE and ZADD_USER
                    // keep their stored values.
                    objEntity.ZCHG_DATE = DateTime.Now;
                    objEntity.ZCHG_USER = ZZLOGON_ID;

					objEntity.ROLE_CODE = _Entity.ROLE_CODE; 
					objEntity.UID_CODE = _Entity.UID_CODE; 
					objEntity.USRDF_CODE = _Entity.USRDF_CODE; 
					objEntity.USRDF_DATA = _Entity.USRDF_DATA; 
					objEntity.STAGEU_STATUS = _Entity.STAGEU_STATUS; 
					objEntity.USRDF_NAME01 = _Entity.USRDF_NAME01; 
					objEntity.ACTIVE_BIT = _Entity.ACTIVE_BIT; 
                    Trans.SaveChanges(objEntity);

                    // The echo happens after SaveChanges, so the entity shows the stamps that were
                    // just saved.
                    _Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
                    _Entity.UZADD_USER = objEntity.ZADD_USER;
                    _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
                    _Entity.UZCHG_USER = objEntity.ZCHG_USER;
                    _Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
                    _Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
                    _Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
                    _Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
                    _Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
                    _Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;

                    _Entity.DATA_STATUS_CODE = "Verified";
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("USRDF_CODE", "DataNotFd", ""));
                }
            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("USRDF_CODE", "DataNotFd", ""));
            }
            return _Entity;
        }
        #endregion Update Method
        #region Delete Method
        /// <summary>
        /// Needs the DELETE right. Unlike Update, it returns at the first missing key, so at most
        /// one DataMiss is added. Verify is not called, so the keys are neither trimmed nor checked
        /// against ZUPRGHDM.
        /// </summary>
        public UID02603FE Delete(UID02603FE _Entity)
        {
            //Access Right
            if (!_DocsPermission.AccessRight("UID02603F", ZZLOGON_ID, "DELETE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02603F", "NotDeleteRight", ""));
                return _Entity;
            }
            _Entity.ATVT_CODE = "DELETE";

            if (_Entity.ROLE_CODE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("ROLE_CODE", "DataMiss", ""));
                return _Entity;
            }
            if (_Entity.UID_CODE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("UID_CODE", "DataMiss", ""));
                return _Entity;
            }
            if (_Entity.USRDF_CODE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("USRDF_CODE", "DataMiss", ""));
                return _Entity;
            }
            objRetrieveEntity = new CriteriaRetrieve(typeof(ZNUSRDFMEntity));
            objCondition = objRetrieveEntity.NewCondition();
            objCondition.Equals("ROLE_CODE", _Entity.ROLE_CODE);
            objCondition.Equals("UID_CODE", _Entity.UID_CODE);
            objCondition.Equals("USRDF_CODE", _Entity.USRDF_CODE);
            // DeleteCondition adds the permission filter, so a row outside the user's delete
            // rights comes back as null and is reported as DataNotFd.
            _DataPermission.DeleteCondition(objCondition);
            EntityObject objTemperEntity = Trans.RetrieveEntity(objRetrieveEntity);
            if (objTemperEntity != null)
            {
                if (objTemperEntity.Verified)
                {
                    // On success, no exception is added and DATA_STATUS_CODE is left as it was.
                    Trans.DeleteEntity(objTemperEntity);
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("USRDF_CODE", "DataNotFd", ""));
                    return _Entity;
                }
            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("USRDF_CODE", "DataNotFd", ""));
            }
            return _Entity;
        }
        #endregion Delete Method
        #region Method : UserDefine
        /// <summary>
        /// Returns the entity unchanged, and cMethod is not read.
        /// </summary>
        public UID02603FE UserDefine(XEventArgs cMethod, UID02603FE _Entity)
		{
            return _Entity;
		}
		#endregion Method : UserDefine
	}
}
