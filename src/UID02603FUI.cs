/*
 * Drives the UID02603F panel for one request. OnInit pulls the database name, event data and logon
 * id from the view, Process opens a writable StreamContext for the model and runs the base action
 * inside a try, and Render hands output back to the view. Each handler passes the view's entity to
 * a matching model method, takes the result into the view only on success, and then hands its
 * Exceptions to the view. The save and delete handlers commit when no exceptions came back, and
 * Process rolls back on a thrown exception and closes the context afterwards.
 */
using System;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
    public class UID02603FUI : BaseAction
    {
        /// <summary>
        /// Trace tag for every ZZTrace call in this class.
        /// </summary>
        private const string ZFILE_NAME = "UID02603FC";
        private const string IXLELIN_EDITION = "MIN";
        
		/// <summary>
		/// One argument object for the whole instance: values an earlier call set, such as LOOKUP's
		/// Data entries, are still present for later calls, including the OnRetrieve("NEXT") that
		/// OnDelete makes.
		/// </summary>
		private XEventArgs _XEventArgs = new XEventArgs();

        private UID02603FM _UID02603FM = new UID02603FM();
        private WebLookup objWebLookup = new WebLookup();
        private WebOption objWebOption = new WebOption();
        private WebCellsPanel oWebWxfPanel = new WebCellsPanel();
		private ZZCaptions _Captions = new ZZCaptions();
		private UID02603FV _UID02603FV = new UID02603FV();

        #region System

        public UID02603FUI()
        {
        }

        /// <summary>
        /// Fills the shared arguments according to cDefined_Code, asks the model for a record and
        /// publishes the result; any other code, such as "NEXT", reaches the model with only
        /// UDEF_CODE changed.
        /// </summary>
        public override void OnRetrieve( string cDefined_Code )
        {
			string lxActive;
            this._XEventArgs.UDEF_CODE		= cDefined_Code;

            UID02603FE oEntity = this._UID02603FV.Entity;
            
            // An empty ZZWebOption searches USRDF_CODE, the marker ZZLOOKUP_ANY_COLUMN searches a
            // column list, and any other value is used as the single column name.
            if( cDefined_Code == "LOOKUP" ) {
			    if( _UID02603FV.ZZWebOption != "" ) {
                    if( _UID02603FV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN" ) {
    					_XEventArgs.Data["LOOKUP_DATA"]				=  _UID02603FV.ZZLookup;
    					_XEventArgs.Data["LOOKUP_COLUMN_NAME"]		=  _UID02603FV.ZZWebOption;
    					_UID02603FV.ZZPanels["UID02603F","lookup"] 	=  _UID02603FV.ZZLookup;
    					_UID02603FV.ZZPanels["UID02603F","column"] 	=  _UID02603FV.ZZWebOption;
                    }else {
                        // Each append puts ";" before the name, so after two steps the text reads
                        // ";ZNUSRDFM.ROLE_CODE;ZNUSRDFM.UID_CODE"; ACTIVE_BIT is left out of the
                        // six.
                        lxActive  = "";
    					   lxActive  = lxActive + ";" + "ZNUSRDFM.ROLE_CODE";
    					   lxActive  = lxActive + ";" + "ZNUSRDFM.UID_CODE";
    					   lxActive  = lxActive + ";" + "ZNUSRDFM.USRDF_CODE";
    					   lxActive  = lxActive + ";" + "ZNUSRDFM.USRDF_DATA";
    					   lxActive  = lxActive + ";" + "ZNUSRDFM.STAGEU_STATUS";
    					   lxActive  = lxActive + ";" + "ZNUSRDFM.USRDF_NAME01";
    					_XEventArgs.Data["LOOKUP_DATA"]				=  _UID02603FV.ZZLookup;
    					_XEventArgs.Data["LOOKUP_COLUMN_NAME"]		=  lxActive;
    					_UID02603FV.ZZPanels["UID02603F","lookup"] 	=  _UID02603FV.ZZLookup;
    					// The marker, not the built list, is stored, so a restored lookup rebuilds
    					// the list.
    					_UID02603FV.ZZPanels["UID02603F","column"] 	=  "ZZLOOKUP_ANY_COLUMN";
                    }
    			}else {
					_XEventArgs.Data["LOOKUP_DATA"]				=  _UID02603FV.ZZLookup;
					_XEventArgs.Data["LOOKUP_COLUMN_NAME"]		=  "USRDF_CODE";
					_UID02603FV.ZZPanels["UID02603F","lookup"] 	=  _UID02603FV.ZZLookup;
					// The panel keeps the column searched, so a restored lookup searches it again.
					_UID02603FV.ZZPanels["UID02603F","column"] 	=  "USRDF_CODE";
			    }
            }else if( cDefined_Code == "PICKUP" ) {
				// Splits ZZEventOpts on '|' and '=' with DecodeBase64 on, the layout PK_DATA
				// produces, and writes the three key columns into the entity before the model
				// reads it.
				Spliter os	= new Spliter( _UID02603FV.ZZEventOpts );
				os.Separator = '|';
				os.Separatorb = '=';
				os.DecodeBase64 = true;
				os.Split();
				oEntity.ROLE_CODE = os["ROLE_CODE"];
				oEntity.UID_CODE = os["UID_CODE"];
				oEntity.USRDF_CODE = os["USRDF_CODE"];
            }else if( cDefined_Code == "ACTIVETAB" ) {
                // Restores the lookup, column, stage and cells-panel view status kept under the
                // UID02603F panel key.
                this._UID02603FV.ZZLookup 		= this._UID02603FV.ZZPanels["UID02603F", "lookup"];
                this._UID02603FV.ZZWebOption 	= this._UID02603FV.ZZPanels["UID02603F", "column"];
                this._UID02603FV.ZZEventStage 	= this._UID02603FV.ZZPanels["UID02603F", "stage"];
                this.oWebWxfPanel.VIEW_STATUS	= this._UID02603FV.ZZPanels.getVContexts("UID02603F", "view_status");
			}

			ZZTrace.Debug( ZFILE_NAME, "...123456...DATA_STATUS_CODE1 " );
            
            // The entity read from the view, possibly changed by PICKUP, goes in with the shared
            // arguments; only the returned entity is checked below.
            UID02603FE oEntity2 = this._UID02603FM.Retrieves(this._XEventArgs, oEntity);
			ZZTrace.Debug( ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oEntity2.DATA_STATUS_CODE);
			foreach( LogisticException err in oEntity2.Exceptions ) {
				ZZTrace.Debug( ZFILE_NAME, "...123456...Exceptions " + err.Name + " - " + err.Logistic + " - " + err.Refx );
			}
			ZZTrace.Debug( ZFILE_NAME, "...123456...Count " + oEntity2.Exceptions.Count );
			ZZTrace.Debug( ZFILE_NAME, oEntity2.ROLE_CODE);
			ZZTrace.Debug( ZFILE_NAME, oEntity2.UID_CODE);
			ZZTrace.Debug( ZFILE_NAME, oEntity2.USRDF_CODE);
            // Both branches act alike: the view takes the entity, event status and stage only when
            // DATA_STATUS_CODE is exactly "Verified", and otherwise it keeps what it had.
            if( cDefined_Code == "LOOKUP" ) {
				if( oEntity2.DATA_STATUS_CODE == "Verified" ) {
					this._UID02603FV.Entity	= oEntity2;
					this._UID02603FV.ZZVIEW_STATUS_CODE = this._UID02603FV.ZZEventStatus;
					this._UID02603FV.ZZVIEW_STAGEU_CODE = this._UID02603FV.ZZEventStage;
                }
            }else {
				if( oEntity2.DATA_STATUS_CODE == "Verified" ) {
					this._UID02603FV.Entity	= oEntity2;
					this._UID02603FV.ZZVIEW_STATUS_CODE = this._UID02603FV.ZZEventStatus;
					this._UID02603FV.ZZVIEW_STAGEU_CODE = this._UID02603FV.ZZEventStage;
                }
            }
            // Published even when the record was rejected, so a failed lookup still shows its
            // messages.
            this._UID02603FV.Exceptions = oEntity2.Exceptions;
        }

        public override void OnDefault()
        {
            UID02603FE oEntity = this._UID02603FM.Default(this._UID02603FV.Entity);
            // Commits only with an empty Exceptions list; otherwise the view keeps its entity and
            // nothing is committed here.
            if( oEntity.Exceptions.Count == 0 ) {
                this.Trans.Commit();
                this._UID02603FV.Entity = oEntity;
                this._UID02603FV.ZZVIEW_STATUS_CODE = this._UID02603FV.ZZEventStatus;
                this._UID02603FV.ZZVIEW_STAGEU_CODE = this._UID02603FV.ZZEventStage;
            }
            this._UID02603FV.Exceptions = oEntity.Exceptions;
        }

        public override void OnUpdate()
        {
            UID02603FE oEntity = this._UID02603FM.Update(this._UID02603FV.Entity);
			ZZTrace.Debug( ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oEntity.DATA_STATUS_CODE);
			foreach( LogisticException err in oEntity.Exceptions ) {
				ZZTrace.Debug( ZFILE_NAME, "...123456...Exceptions " + err.Name + " - " + err.Logistic + " - " + err.Refx );
			}
			ZZTrace.Debug( ZFILE_NAME, "...123456...Count " + oEntity.Exceptions.Count );
            if( oEntity.Exceptions.Count == 0 ) {
                this.Trans.Commit();
                this._UID02603FV.Entity = oEntity;
                this._UID02603FV.ZZVIEW_STATUS_CODE = this._UID02603FV.ZZEventStatus;
                this._UID02603FV.ZZVIEW_STAGEU_CODE = this._UID02603FV.ZZEventStage;
            }
            this._UID02603FV.Exceptions = oEntity.Exceptions;
        }

        public override void OnAddNew()
        {
            UID02603FE oEntity = this._UID02603FM.AddNew(this._UID02603FV.Entity);
			ZZTrace.Debug( ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oEntity.DATA_STATUS_CODE);
			foreach( LogisticException err in oEntity.Exceptions ) {
				ZZTrace.Debug( ZFILE_NAME, "...123456...Exceptions " + err.Name + " - " + err.Logistic + " - " + err.Refx );
			}
			ZZTrace.Debug( ZFILE_NAME, "...123456...Count " + oEntity.Exceptions.Count );
            if( oEntity.Exceptions.Count == 0 ) {
                this.Trans.Commit();
                this._UID02603FV.Entity = oEntity;
                this._UID02603FV.ZZVIEW_STATUS_CODE = this._UID02603FV.ZZEventStatus;
                this._UID02603FV.ZZVIEW_STAGEU_CODE = this._UID02603FV.ZZEventStage;
            }
            this._UID02603FV.Exceptions = oEntity.Exceptions;
        }

        public override void OnDelete()
        {
            UID02603FE oEntity = this._UID02603FM.Delete(this._UID02603FV.Entity);
            if( oEntity.Exceptions.Count == 0 ) {
                this.Trans.Commit();
                // After the commit, another record is loaded into the view if the model marks it
                // Verified; the retrieve's Exceptions are then replaced by the delete's empty list
                // below.
                this.OnRetrieve( "NEXT" );
                this._UID02603FV.ZZVIEW_STATUS_CODE = this._UID02603FV.ZZEventStatus;
                this._UID02603FV.ZZVIEW_STAGEU_CODE = this._UID02603FV.ZZEventStage;
            }
            this._UID02603FV.Exceptions = oEntity.Exceptions;
        }

        /// <summary>
        /// Sends the action and defined codes, the view status and sender name to UserDefine;
        /// unlike the save handlers, it never calls Commit.
        /// </summary>
        public override void OnUserDef( string cAction_Code, string cDefined_Code )
        {
            this._XEventArgs.UDEF_CODE		= cDefined_Code;
            this._XEventArgs.Events			= cAction_Code;
            this._XEventArgs.STATUS_CODE	= this._UID02603FV.ZZVIEW_STATUS_CODE;
            this._XEventArgs.Sender			= "UID02603F";
            UID02603FE oEntity = this._UID02603FM.UserDefine(this._XEventArgs, this._UID02603FV.Entity);
            if( oEntity.Exceptions.Count == 0 ) {
                this._UID02603FV.Entity = oEntity;
                this._UID02603FV.ZZVIEW_STATUS_CODE = this._UID02603FV.ZZEventStatus;
                this._UID02603FV.ZZVIEW_STAGEU_CODE = this._UID02603FV.ZZEventStage;
                ZZTrace.Debug( ZFILE_NAME, cAction_Code + "," + cDefined_Code );
            }
            this._UID02603FV.Exceptions = oEntity.Exceptions;
        }

        public override void Process()
        {
            try {
                // The context must be created and handed to the model, with ZZLiveBlock set and
                // Initialize done, before base.Process, because the handlers' Commit calls use
                // this Trans.
                this.Trans	= new StreamContext(this.DbName);
                this.Trans.Writeable = true;
                this._UID02603FM.Trans	= this.Trans;
				this._UID02603FM.ZZLiveBlock 	= this._UID02603FV.ZZLiveBlock;
                this._UID02603FM.Initialize();
                
                base.Process();
                
                ZZTrace.Debug( ZFILE_NAME, "Process" );
            }catch( LogisticException err ) {
                // A LogisticException reaches the view unchanged; a failed RollBack is only
                // logged.
                this._UID02603FV.Exceptions.Add(err);
                ZZTrace.Error( ZFILE_NAME, err);
                try
                {
                    this.Trans.RollBack();
                }
                catch( Exception err2 ) {
                    ZZTrace.Error( ZFILE_NAME, err2);
                }
            }catch( Exception err ) {
                // Any other exception is wrapped with the sender name, its type name and message,
                // so the view sees one error type; a failed rollback here is swallowed.
                this._UID02603FV.Exceptions.Add(new LogisticException("UID02603F", err.GetType().Name, err.Message));
                ZZTrace.Error( ZFILE_NAME, err);
                try
                {
                    this.Trans.RollBack();
                }
                catch
                {
                }
            }finally {
                this.Trans.Close();
                ZZTrace.Debug( ZFILE_NAME, "Finally" );
            }
        }
        #endregion
        
		#region MVC
        public override void OnInit( HttpContext objHttpContext )
        {
            // The view initialises from the request first, because DbName, event arguments, status
            // and logon id are copied from it; Process opens its StreamContext on this DbName.
            this._UID02603FV.OnInit(objHttpContext);
            
            this.DbName						= _UID02603FV.DbName;
            this.ZZEventArgs				= _UID02603FV.ZZEventArgs;
            this.ZZVIEW_STATUS_CODE = _UID02603FV.ZZVIEW_STATUS_CODE;
            
            this._UID02603FM.ZZLOGON_ID		= this._UID02603FV.ZZLOGON_ID;
            
            this._UID02603FV.setValue();
        }
        
        public override void Render( HtmlTextWriter objTextWriter )
        {
            this._UID02603FV.getValue();
            this._UID02603FV.Render(objTextWriter);
        }
        #endregion
    }
}
