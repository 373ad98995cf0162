/*
 * Business logic for a screen that maintains ZNCFGTBM records keyed by VART_CODE, each holding a
 * name, class code, type code, value and active flag. Callers run Initialize first so that the
 * defaulting, permission, setting and conversion helpers share the base transaction and logon.
 * Search, Retrieves, AddNew, Update and Delete each first check a document permission for the
 * screen code set in the constructor, and they report most failures as LogisticException entries
 * in the entity's Exceptions list, while bad typed values are thrown. Search fills a grid from
 * query QID02166A, and Retrieves navigates to or looks up one record. AddNew and Update verify
 * input and write the row through base.Trans, and Delete removes it; Retrieves, Update and Delete
 * all restrict rows to LOGON_ID "Everyone" and ROLE_CODE "UXDefault" plus a data-permission
 * condition.
 */
using System;
using System.Data;
using System.Collections.Generic;

using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;
using Ixlelin.Entity;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// Business Logic 클래스
    /// Framework 프로그램에 의해서 자동 생성되었습니다.
    /// </summary>
    public class UID02166AM : BLogic
    {
        /// <summary>
        /// Tag passed to ZZTrace.Debug in Retrieves.
        /// </summary>
        private const String ZFILE_NAME  = "UID02166AM";
        private const String IXLELIN_EDITION = "MIN";
        /// <summary>
        /// Criteria object that Update and Delete build fresh on each call and store here;
        /// Retrieves uses its own local criteria of the same name instead.
        /// </summary>
        private CriteriaRetrieve    objRetrieveEntity;
        /// <summary>
        /// Condition tree of the latest retrieval; Retrieves, Update and Delete each replace it
        /// with a new root before adding filters, so no filters carry over between calls.
        /// </summary>
        private Condition           objCondition     ;

		/// <summary>
		/// Holds the screen code used in every permission check and as the query's UID, and
		/// supplies the field defaults for Default.
		/// </summary>
		private ZZDefault            objDefault           = new ZZDefault    ();
        /// <summary>
        /// Data permission helper; it adds row filters to the Retrieves, Update and Delete
        /// conditions and provides the security codes stamped on new rows.
        /// </summary>
        private ZZDataPermission     _DataPermission      = new ZZDataPermission();
        private ZZDocsPermission     _DocsPermission      = new ZZDocsPermission();
		private ZZSetting            _Setting             = new ZZSetting();

        private XConvert             _Convert             = new XConvert();
		
        public UID02166AM()
        {
			// The screen code is set here, before Initialize, because every permission check and
			// the Search statement read it from objDefault.
			this.objDefault.UID_CODE     = "UID02166A";
        }

        /// <summary>
        /// 닷넷전용 초기화 메서드입니다.
        /// 클래스트가 생성된 후 첫번째로 호출됩니다.
        /// dotNet 전용입니다.
        /// </summary>
        public void Initialize()
        {
            // Must run before any other method: the helpers created at field initialization have
            // no transaction or logon until these assignments copy them from the base class.
            objDefault.ZZLiveBlock = base.ZZLiveBlock;
			objDefault.Trans                   = base.Trans;
			objDefault.ZZLOGON_ID = base.ZZLOGON_ID;
            _Convert.ZZLiveBlock       = base.ZZLiveBlock;
            _Convert.Trans             = base.Trans      ;

            _DataPermission.ZZLiveBlock = base.ZZLiveBlock;
            _DataPermission.Trans       = base.Trans      ;
            _DataPermission.TABLE_NAME  = "ZNCFGTBM"   ;
            _DataPermission.ZZLOGON_ID      = base.ZZLOGON_ID     ;

            // Loads the data access rights for the table named just above; the conditions added
            // later in Retrieves, Update and Delete come from this helper.
            _DataPermission.DataAccessRight();

            _DocsPermission.ZZLiveBlock = base.ZZLiveBlock;
            _DocsPermission.Trans       = base.Trans      ;

            _Setting.ZZLOGON_ID = base.ZZLOGON_ID;
            _Setting.Trans = base.Trans;
        }

		/// <summary>
        /// Verify 메서드.
        /// Entity 입력값 검증처리를 하는 영역입니다.
        /// </summary>		
		public UID02166AE Verify( UID02166AE _Entity)
		{
			// The code is trimmed in place, so the trimmed value is what is checked, looked up and
			// saved later.
			_Entity.VART_CODE = _Entity.VART_CODE.Trim();

			// Each missing required field adds a DataMiss entry instead of throwing, so one call
			// can report several missing fields at once; callers test Exceptions.Count afterwards.
			if( Util.IsNullOrEmpty ( _Entity.VART_CODE )) {
				_Entity.Exceptions.Add( new LogisticException( "VART_CODE", "DataMiss", "" ));
			}
			if( Util.IsNullOrEmpty ( _Entity.VART_NAME01 )) {
				_Entity.Exceptions.Add( new LogisticException( "VART_NAME01", "DataMiss", "" ));
			}
			if( Util.IsNullOrEmpty ( _Entity.VART_CLASS_CODE )) {
				_Entity.Exceptions.Add( new LogisticException( "VART_CLASS_CODE", "DataMiss", "" ));
			}
			if( Util.IsNullOrEmpty ( _Entity.VART_TP_CODE )) {
				_Entity.Exceptions.Add( new LogisticException( "VART_TP_CODE", "DataMiss", "" ));
			}
			if( Util.IsNullOrEmpty ( _Entity.VART_VALUE )) {
				_Entity.Exceptions.Add( new LogisticException( "VART_VALUE", "DataMiss", "" ));
			}
			if( Util.IsNullOrEmpty ( _Entity.ACTIVE_BIT )) {
				_Entity.Exceptions.Add( new LogisticException( "ACTIVE_BIT", "DataMiss", "" ));
			}

			// The value is checked against the type code: D needs a date-time, L a boolean and N a
			// number, while any other code leaves the value unchecked. Unlike the required-field
			// checks, a failure here throws, which ends the call and any list loop running it.
			if (_Entity.VART_TP_CODE == "D" && ! ZZGeneral.IsDateTime(_Entity.VART_VALUE))
			{
                throw new LogisticException("VART_TP_CODE", "INVALID", "DateTime");
			}

			if (_Entity.VART_TP_CODE == "L")
			{
				// Boolean values are upper-cased before the check, and the upper-cased text stays
				// in the entity and is what gets saved; for example "true" becomes "TRUE".
				_Entity.VART_VALUE = _Entity.VART_VALUE.ToUpper();

				if (! ZZGeneral.IsBoolean(_Entity.VART_VALUE))
				{
					throw new LogisticException("VART_TP_CODE", "INVALID", "Boolean");
				}
			}
			else
			if (_Entity.VART_TP_CODE == "N" && ! ZZGeneral.IsNumeric(_Entity.VART_VALUE))
			{
                throw new LogisticException("VART_TP_CODE", "INVALID", "Numeric");
			}

			return _Entity;
		}

        /// <summary>
        /// Verify 메서드.
        /// Entity 입력값 검증처리를 하는 영역입니다.
        /// </summary>		
		public  List<UID02166AE> Verify( List<UID02166AE> _Entitys)
		{
            // Returns a new list in input order holding the same entity objects, because the
            // single-entity Verify changes and returns the one it is given; an exception thrown
            // for one entity stops the loop.
            List<UID02166AE> _TEntitys = new List<UID02166AE>();
            foreach (UID02166AE _Entity in _Entitys)
            {
                _TEntitys.Add( Verify( _Entity));
            }
            return _TEntitys;
		}

        /// <summary>
        /// Detail Default 메서드
        /// 전송되어온 디테일 정보 중 기본 값을 가져와야 할 항목에 대한 처리를 합니다.
        /// </summary>
        public UID02166AE Default(UID02166AE _Entity)
        {
			// Each field is passed with its name and current value to getDefault, and whatever it
			// returns replaces the field.
			_Entity.VART_CODE     = this.objDefault.getDefault("VART_CODE", _Entity.VART_CODE);
			_Entity.VART_NAME01     = this.objDefault.getDefault("VART_NAME01", _Entity.VART_NAME01);
			_Entity.VART_CLASS_CODE     = this.objDefault.getDefault("VART_CLASS_CODE", _Entity.VART_CLASS_CODE);
			_Entity.VART_TP_CODE     = this.objDefault.getDefault("VART_TP_CODE", _Entity.VART_TP_CODE);
			_Entity.VART_VALUE        = this.objDefault.getDefault("VART_VALUE", _Entity.VART_VALUE);
			_Entity.ACTIVE_BIT     = this.objDefault.getDefault("ACTIVE_BIT", _Entity.ACTIVE_BIT);

			return _Entity;
        }

        /// <summary>
        /// Default 메서드
        /// Detail을 List로 전송하는 경우 각각의 Entity에 대해 항목에 대한 Default 값을 가져오는 처리를 합니다.
        /// </summary>		
		public  List<UID02166AE> Default( List<UID02166AE> _Entitys)
		{
            // Same pattern as the list Verify: a new list, in input order, of the entities after
            // defaulting.
            List<UID02166AE> _TEntitys = new List<UID02166AE>();
            foreach (UID02166AE _Entity in _Entitys)
            {
                _TEntitys.Add( Default( _Entity));
            }
            return _TEntitys;
		}

		/// <summary>
        /// Search 메서드.
        /// Header Search 버튼이 클릭되었을 경우 실행되는 로직을 정의합니다.
		/// 일반적으로 XWF 화면에 대한 Search를 구현합니다.
        /// </summary>		
		public UID02166AE Search(XEventArgs objEventArgs, UID02166AE _Entity)
		{
            // Needs the ACCESS right on this screen; without it the entity comes back with a
            // NotAccessRight entry and no grid.
            if (! _DocsPermission.AccessRight(this.objDefault.UID_CODE, base.ZZLOGON_ID, "ACCESS"))
            {
				_Entity.Exceptions.Add(new LogisticException(this.objDefault.UID_CODE, "NotAccessRight", "")); 
                return _Entity;
            }

			ZZSQLStatement oStatement = new ZZSQLStatement();
			oStatement.Trans       = base.Trans;
			oStatement.UID_CODE    = this.objDefault.UID_CODE;
			oStatement.ZZLiveBlock = base.ZZLiveBlock;
			// The statement limit is one more than the requested Top, while the row reader below
			// is capped at Top itself; for Top 50, Restrict is 51 and at most 50 rows are read.
			oStatement.Restrict    = objEventArgs.Top + 1;
			oStatement.Process("QID02166A");
			ZZQLite qry = oStatement.oZZQLite;
			// Up to three column/value pairs from the event data become extra where clauses on
			// query QID02166A before Make builds the final SQL text.
			qry.AddXWhereClause( "", objEventArgs.Data["ColumnName1"], objEventArgs.Data["Value1"]);
			qry.AddXWhereClause( "", objEventArgs.Data["ColumnName2"], objEventArgs.Data["Value2"]);
			qry.AddXWhereClause( "", objEventArgs.Data["ColumnName3"], objEventArgs.Data["Value3"]);
            qry.Make();

			int 		iFieldCount		=	0;
            QueryRows    oQueryRows      = new QueryRows(base.Trans);
            oQueryRows.CommandText       = qry.SQLStatement;

            oQueryRows.Top        = objEventArgs.Top;
            oQueryRows.Open();

            Wxf    oWxf        = new Wxf();
            oWxf.XDeclareStart();
			
			// Grid columns are declared in the order of the query's attribute mappings, the same
			// order used below to read each row by position.
			foreach ( AttributeMapping oAttr in qry.AttributeMappings ) {
				oWxf.XDeclare( oAttr );
			}			

			oWxf.XDeclareFinal();	
			ZZCOLUMN     oColumn       = new ZZCOLUMN();
            oColumn.Trans       = base.Trans;
		
			while ( !oQueryRows.EOF ) {
				String	sPkData	= "";
					
				oWxf.AddNew();

				iFieldCount		=	0;
				// iFieldCount ties each mapping to the column at the same position in the result
				// row, so the mappings and the SQL select list must stay in the same order.
				foreach ( AttributeMapping oAttr in qry.AttributeMappings ) {
					Object	oValue	=	oQueryRows[iFieldCount];
					oWxf[oAttr.Name] = oValue;
					
					// Loads the column metadata to learn whether this column belongs to the
					// primary key.
					oColumn.getDefault(oAttr.TableName, oAttr.ColumnName);
					if(oColumn.PK_COLUMN_BIT)
                    {
                        if(sPkData != "") {
                            sPkData += "|";
                        }
                        // Each key column is Base64-encoded as "COLUMN=value" and the pieces are
                        // joined with "|"; with key columns A=1 and B=2 the result is the encoding
                        // of "A=1", then "|", then the encoding of "B=2".
                        sPkData += ZZGeneral.Base64Encoder(oAttr.ColumnName + "=" +oValue);
                    }
					iFieldCount ++;
                }

				// The joined key string is attached to the current grid row, then Update commits
				// the row and the reader moves on to the next record.
				oWxf.PK_DATA = sPkData;
				oWxf.Update();
				oQueryRows.MoveNext();
            }
    
            oQueryRows.Close();
			
			_Entity.Wxf		=	oWxf;

			return _Entity;
		}

        /// <summary>
        /// Retrieves 메서드.
        /// 검색된 데이터를 검색하는 처리를 하는 영역입니다.
		/// ATVT에 의해 FIRST, LAST, NEXT, PREV, CANCEL을 처리하거나 Object를 리스트로 반환하는 복수개 구현 Logic 등으로 구현할 수 있습니다.
        /// </summary>		
        public UID02166AE Retrieves(XEventArgs objEventArgs, UID02166AE _Entity)
        {
			if(! _DocsPermission.AccessRight(this.objDefault.UID_CODE, base.ZZLOGON_ID, "ACCESS"))
			{
				_Entity.Exceptions.Add(new LogisticException(this.objDefault.UID_CODE, "NotAccessRight", "")); 
                return _Entity;
			}

			CriteriaRetrieve objRetrieveEntity = new CriteriaRetrieve(typeof(ZNCFGTBMEntity));
			// Top limits how many entities are returned; only the first is used below.
			objRetrieveEntity.Top = objEventArgs.Top;
            this.objCondition          = objRetrieveEntity.NewCondition();

			// The sort direction comes from the ZZOrderByAsc setting, with "YES" passed as the
			// second argument; every branch below orders on VART_CODE in this direction or its
			// reverse.
			Boolean _OrderByAsc = _Setting.getBoolean("ZZOrderByAsc", "YES");

			// UDEF_CODE chooses the mode. With ascending order, codes A, B and C, and current code
			// B: NEXT keeps codes above B and sorts ascending, so C comes first; PREV keeps codes
			// below B and sorts descending, so A comes first; LAST only reverses the sort, so C
			// comes first.
			switch (objEventArgs.UDEF_CODE)
			{
			case "FIRST":
				objRetrieveEntity.OrderBy("VART_CODE", _OrderByAsc);
				break;
			case "LAST":
				objRetrieveEntity.OrderBy("VART_CODE", ! _OrderByAsc);
				break;
			case "NEXT":
				// NEXT starts from P_DATA when it is set and from the entity's VART_CODE
				// otherwise.
				if (_Entity.P_DATA == "")
				{
					if (_OrderByAsc)
					{
						this.objCondition.GreaterThan("VART_CODE", _Entity.VART_CODE);
					} else {
						this.objCondition.LessThan("VART_CODE", _Entity.VART_CODE);
					}
				} 
				else 
				{
					if (_OrderByAsc)
					{
						this.objCondition.GreaterThan("VART_CODE", _Entity.P_DATA);
					}
					else
					{
						this.objCondition.LessThan("VART_CODE", _Entity.P_DATA);
					}
				}

				objRetrieveEntity.OrderBy("VART_CODE", _OrderByAsc);
				break;
			case "PREV":
				if (_OrderByAsc)
				{
					this.objCondition.LessThan("VART_CODE", _Entity.VART_CODE);
				}
				else
				{
					this.objCondition.GreaterThan("VART_CODE", _Entity.VART_CODE);
				}

				objRetrieveEntity.OrderBy("VART_CODE", !_OrderByAsc);
				break;			
			case "CANCEL":
				objRetrieveEntity.OrderBy("VART_CODE", _OrderByAsc);
				break;
            case "LOOKUP":

				// Each event data pair becomes a key/value expression; with more than one pair
				// each goes into its own nested condition made by NewCondition, and a single pair
				// is added to the root condition directly.
				foreach(KeyValuePair<String, String> cItem in objEventArgs.Data)
				{
					if(objEventArgs.Data.Count > 1)
					{
                        Condition cOrCondition = this.objCondition.NewCondition();
					    cOrCondition.Expression(cItem.Key, objEventArgs.Data[cItem.Key]);
					}
					else
					{
					    this.objCondition.Expression(cItem.Key, objEventArgs.Data[cItem.Key]);
					}
				}
				
				objRetrieveEntity.OrderBy("VART_CODE", _OrderByAsc);
				break;
			
			case "ACTIVETAB":
				// ACTIVETAB and the default case filter by exact code only when one is given; an
				// empty code leaves the code unfiltered, and the first row in sort order is
				// returned.
				if (_Entity.VART_CODE != "")
				{
    				this.objCondition.Equals("VART_CODE", _Entity.VART_CODE);
				}

				objRetrieveEntity.OrderBy("VART_CODE", _OrderByAsc);
				break;
			default:
				if (_Entity.VART_CODE != "")
				{
    				this.objCondition.Equals("VART_CODE", _Entity.VART_CODE);
				}

				objRetrieveEntity.OrderBy("VART_CODE", _OrderByAsc);
				break;
			}

            // These fixed filters and the data permission condition apply in every mode, on top of
            // the mode-specific filters.
            this.objCondition.Equals("LOGON_ID", "Everyone");
            this.objCondition.Equals("ROLE_CODE", "UXDefault");
            // 데이터 통제 조건.
            _DataPermission.AccessCondition(this.objCondition);

            List<ZNCFGTBMEntity> objEntitys = base.Trans.RetrieveEntitys<ZNCFGTBMEntity>(objRetrieveEntity);
			ZZTrace.Debug(ZFILE_NAME, "...123456...["+objEntitys.Count);

            // An empty result is reported per mode: DataEOF for NEXT, DataBOF for PREV, and
            // DataBlank for FIRST or LAST. LOOKUP and ACTIVETAB return the entity untouched,
            // CANCEL only marks it Verified, and any other mode leaves it as it was.
            if (objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
            {
				_Entity.Exceptions.Add(new LogisticException("VART_CODE", "DataEOF", "DataEOF"));
				return _Entity;
            }
            else if (objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
            {
				_Entity.Exceptions.Add(new LogisticException("VART_CODE", "DataBOF", "DataBOF"));
				return _Entity;
            }
            else if (objEntitys.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
            {
                _Entity.Exceptions.Add(new LogisticException("VART_CODE", "DataBlank", "DataBlank"));
				return _Entity;
            }
			else
			{
                if(objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
                {
                }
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
                    // Only the first entity is used, which, given the sort and filters above, is
                    // the target record for the chosen mode.
                    ZNCFGTBMEntity _EntityObj = objEntitys[0];
                    ZZTrace.IXLELIN_DEBUG_LOG = true;
			
					_Entity.VART_CODE     	= _EntityObj.VART_CODE    	;
					_Entity.VART_NAME01     	= _EntityObj.VART_NAME01    	;
					_Entity.VART_CLASS_CODE     	= _EntityObj.VART_CLASS_CODE    	;
					_Entity.VART_TP_CODE     	= _EntityObj.VART_TP_CODE    	;
					_Entity.VART_VALUE        	= _EntityObj.VART_VALUE       	;
					_Entity.ACTIVE_BIT     	= _EntityObj.ACTIVE_BIT    	;
					// Audit dates are turned into strings by _Convert; audit users and security
					// fields are copied as they are, and the entity is then marked Verified.
					_Entity.UZADD_DATE		= _Convert.ToDateTimeString(_EntityObj.ZADD_DATE);
					_Entity.UZADD_USER		= _EntityObj.ZADD_USER  ;
					_Entity.UZCHG_DATE		= _Convert.ToDateTimeString(_EntityObj.ZCHG_DATE);
					_Entity.UZCHG_USER		= _EntityObj.ZCHG_USER  ;
					_Entity.USECURITY_CODE1	= _EntityObj.ZSECURITY_CODE1  ;
					_Entity.USECURITY_CODE2	= _EntityObj.ZSECURITY_CODE2  ;
					_Entity.USECURITY_CODE3	= _EntityObj.ZSECURITY_CODE3  ;
					_Entity.USECURITY_CODE4	= _EntityObj.ZSECURITY_CODE4  ;
					_Entity.USECURITY_CODE5	= _EntityObj.ZSECURITY_CODE5  ;
					_Entity.USECURITY_CODE6	= _EntityObj.ZSECURITY_CODE6  ;
					_Entity.USECURITY_RIGHT	= _EntityObj.ZSECURITY_RIGHT  ;
					_Entity.DATA_STATUS_CODE	= "Verified"  ;
				}
			}
			
			return _Entity;
		}

		/// <summary>
        /// AddNew 메서드.
        /// ATVT_CODE가 ADDNEW일 경우 신규 데이터 입력 처리를 하는 영역입니다.
		/// SaveChanges() 메서드를 이용하여 데이터 입력을 처리할 수 있습니다.
        /// </summary>		
        public UID02166AE AddNew(UID02166AE _Entity)
        {
            // Requires the ADDNEW right; otherwise NotAddnewRight is added and nothing is read or
            // saved.
            if(! _DocsPermission.AccessRight(this.objDefault.UID_CODE, base.ZZLOGON_ID, "ADDNEW"))
            {
				_Entity.Exceptions.Add(new LogisticException(this.objDefault.UID_CODE, "NotAddnewRight", "")); 
                return _Entity;
            }

			_Entity.ATVT_CODE = "ADDNEW";
            // Verify may throw for a bad typed value; missing fields come back as entries and stop
            // the insert here.
            _Entity	=	this.Verify(_Entity);
			if(_Entity.Exceptions.Count > 0)
			{
				return _Entity;
			}

			ZNCFGTBMEntity	_ZNCFGTBMEntity          = new ZNCFGTBMEntity();

 		    _ZNCFGTBMEntity.VART_CODE = _Entity.VART_CODE;

			// Reads by key into the new object; Verified true means a row with this code already
			// exists, which is reported as DataExist with the code.
			base.Trans.RetrieveEntity(_ZNCFGTBMEntity);

            if(_ZNCFGTBMEntity.Verified == true)
            {
				_Entity.Exceptions.Add(new LogisticException("VART_CODE", "DataExist", _Entity.VART_CODE));
                return _Entity;
            }

			_ZNCFGTBMEntity.ZADD_DATE	= DateTime.Now;
			_ZNCFGTBMEntity.ZADD_USER	= base.ZZLOGON_ID;
			   
			// The table name is set and the access rights are reloaded before the security codes
			// and right are read from ACCESS_AUTH, so the new row carries the current user's
			// security values.
			_DataPermission.TABLE_NAME        = "ZNCFGTBM";
			_DataPermission.DataAccessRight();
			_ZNCFGTBMEntity.ZSECURITY_CODE1	= _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
			_ZNCFGTBMEntity.ZSECURITY_CODE2	= _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
			_ZNCFGTBMEntity.ZSECURITY_CODE3	= _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
			_ZNCFGTBMEntity.ZSECURITY_CODE4	= _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
			_ZNCFGTBMEntity.ZSECURITY_CODE5	= _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
			_ZNCFGTBMEntity.ZSECURITY_CODE6	= _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
			_ZNCFGTBMEntity.ZSECURITY_RIGHT	= _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");
			
			// Audit and security values are echoed back to the entity before the save; ZCHG_DATE
			// and ZCHG_USER are whatever the new object holds, since nothing above assigns them.
			_Entity.UZADD_DATE		= _Convert.ToDateTimeString(_ZNCFGTBMEntity.ZADD_DATE);
			_Entity.UZADD_USER		= _ZNCFGTBMEntity.ZADD_USER  ;
			_Entity.UZCHG_DATE		= _Convert.ToDateTimeString(_ZNCFGTBMEntity.ZCHG_DATE);
			_Entity.UZCHG_USER		= _ZNCFGTBMEntity.ZCHG_USER  ;
			_Entity.USECURITY_CODE1	= _ZNCFGTBMEntity.ZSECURITY_CODE1  ;
			_Entity.USECURITY_CODE2	= _ZNCFGTBMEntity.ZSECURITY_CODE2  ;
			_Entity.USECURITY_CODE3	= _ZNCFGTBMEntity.ZSECURITY_CODE3  ;
			_Entity.USECURITY_CODE4	= _ZNCFGTBMEntity.ZSECURITY_CODE4  ;
			_Entity.USECURITY_CODE5	= _ZNCFGTBMEntity.ZSECURITY_CODE5  ;
			_Entity.USECURITY_CODE6	= _ZNCFGTBMEntity.ZSECURITY_CODE6  ;
			_Entity.USECURITY_RIGHT	= _ZNCFGTBMEntity.ZSECURITY_RIGHT  ;

			// Clears the XSetting instance for this database before saving.
			XSetting.getInstance(base.DbName).Clear();

			if (_Entity.VART_TP_CODE == "D" && ! ZZGeneral.IsDateTime(_Entity.VART_VALUE))
			{
                throw new LogisticException("VART_TP_CODE", "INVALID", "DateTime");
			}

			if (_Entity.VART_TP_CODE == "L")
			{
				_Entity.VART_VALUE = _Entity.VART_VALUE.ToUpper();

				if (! ZZGeneral.IsBoolean(_Entity.VART_VALUE))
				{
					throw new LogisticException("VART_TP_CODE", "INVALID", "Boolean");
				}
			}
			else
			if (_Entity.VART_TP_CODE == "N" && ! ZZGeneral.IsNumeric(_Entity.VART_VALUE))
			{
                throw new LogisticException("VART_TP_CODE", "INVALID", "Numeric");
			}

			// Once the type checks have passed, the user fields are copied onto the object and
			// SaveChanges writes it through the shared transaction.
			_ZNCFGTBMEntity.VART_CODE      	= _Entity.VART_CODE    	;
			_ZNCFGTBMEntity.VART_NAME01     	= _Entity.VART_NAME01    	;
			_ZNCFGTBMEntity.VART_CLASS_CODE     	= _Entity.VART_CLASS_CODE    	;
			_ZNCFGTBMEntity.VART_TP_CODE     	= _Entity.VART_TP_CODE    	;
			_ZNCFGTBMEntity.VART_VALUE       	= _Entity.VART_VALUE       	;
			_ZNCFGTBMEntity.ACTIVE_BIT    	= _Entity.ACTIVE_BIT    	;

			base.Trans.SaveChanges(_ZNCFGTBMEntity);
			
			return _Entity;
        }

		/// <summary>
        /// Update 메서드.
        /// ATVT_CODE가 UPDATE일 경우 기존 데이터 갱신 처리를 하는 영역입니다.
		/// SaveChanges() 메서드를 이용하여 데이터 갱신을 처리할 수 있습니다.
        /// </summary>		
        public UID02166AE Update(UID02166AE _Entity)
        {
            // Requires the UPDATE right; otherwise NotUpdateRight is added and nothing is changed.
            if(! _DocsPermission.AccessRight(this.objDefault.UID_CODE, base.ZZLOGON_ID, "UPDATE"))
            {
				_Entity.Exceptions.Add(new LogisticException(this.objDefault.UID_CODE, "NotUpdateRight", "")); 
                return _Entity;
            }

			_Entity.ATVT_CODE = "UPDATE";
	        
			// A code equal to "" adds a DataMiss entry here; Verify then runs its own checks, and
			// an entry from either step stops the update.
			if( _Entity.VART_CODE  == "" ) {
				_Entity.Exceptions.Add( new LogisticException( "VART_CODE", "DataMiss", "" ));
			}

            _Entity	=	this.Verify(_Entity);
			if(_Entity.Exceptions.Count > 0)
			{
				return _Entity;
			}

			this.objRetrieveEntity     = new CriteriaRetrieve(typeof(ZNCFGTBMEntity));
            this.objCondition          = this.objRetrieveEntity.NewCondition();

            // The row is matched by exact code, the fixed LOGON_ID and ROLE_CODE values, and
            // whatever UpdateCondition adds from the data permission helper.
            this.objCondition.Equals("VART_CODE", _Entity.VART_CODE);

            this.objCondition.Equals("LOGON_ID", "Everyone");
            this.objCondition.Equals("ROLE_CODE", "UXDefault");
            _DataPermission.UpdateCondition(this.objCondition);

            EntityObject _EntityObject = base.Trans.RetrieveEntity(this.objRetrieveEntity);
            // A null result and an unverified one are both reported as DataNotFd.
            if (_EntityObject != null)
            {
                ZNCFGTBMEntity _ZNCFGTBMEntity = (ZNCFGTBMEntity) _EntityObject;
				if(_ZNCFGTBMEntity.Verified)
				{
					// The change date and user are stamped before the value checks, but a check
					// that throws ends the call before SaveChanges.
					_ZNCFGTBMEntity.ZCHG_DATE	= DateTime.Now;
					_ZNCFGTBMEntity.ZCHG_USER	= base.ZZLOGON_ID;

					XSetting.getInstance(base.DbName).Clear();

					if (_Entity.VART_TP_CODE == "D" && ! ZZGeneral.IsDateTime(_Entity.VART_VALUE))
					{
						throw new LogisticException("VART_TP_CODE", "INVALID", "DateTime");
					}

					if (_Entity.VART_TP_CODE == "L")
					{
						_Entity.VART_VALUE = _Entity.VART_VALUE.ToUpper();

						if (! ZZGeneral.IsBoolean(_Entity.VART_VALUE))
						{
							throw new LogisticException("VART_TP_CODE", "INVALID", "Boolean");
						}
					}
					else
					if (_Entity.VART_TP_CODE == "N" && ! ZZGeneral.IsNumeric(_Entity.VART_VALUE))
					{
						throw new LogisticException("VART_TP_CODE", "INVALID", "Numeric");
					}

					// Only code, name, value and active flag are written; the stored row's class
					// code and type code stay as they were.
					_ZNCFGTBMEntity.VART_CODE      	= _Entity.VART_CODE    	;
					_ZNCFGTBMEntity.VART_NAME01     	= _Entity.VART_NAME01    	;
					_ZNCFGTBMEntity.VART_VALUE       	= _Entity.VART_VALUE       	;
					_ZNCFGTBMEntity.ACTIVE_BIT    	= _Entity.ACTIVE_BIT    	;

					base.Trans.SaveChanges(_ZNCFGTBMEntity);

					// Audit and security fields are read back from the saved object, so the caller
					// sees the new change date and user.
					_Entity.UZADD_DATE		= _Convert.ToDateTimeString(_ZNCFGTBMEntity.ZADD_DATE);
					_Entity.UZADD_USER		= _ZNCFGTBMEntity.ZADD_USER  ;
					_Entity.UZCHG_DATE		= _Convert.ToDateTimeString(_ZNCFGTBMEntity.ZCHG_DATE);
					_Entity.UZCHG_USER		= _ZNCFGTBMEntity.ZCHG_USER  ;
					_Entity.USECURITY_CODE1	= _ZNCFGTBMEntity.ZSECURITY_CODE1  ;
					_Entity.USECURITY_CODE2	= _ZNCFGTBMEntity.ZSECURITY_CODE2  ;
					_Entity.USECURITY_CODE3	= _ZNCFGTBMEntity.ZSECURITY_CODE3  ;
					_Entity.USECURITY_CODE4	= _ZNCFGTBMEntity.ZSECURITY_CODE4  ;
					_Entity.USECURITY_CODE5	= _ZNCFGTBMEntity.ZSECURITY_CODE5  ;
					_Entity.USECURITY_CODE6	= _ZNCFGTBMEntity.ZSECURITY_CODE6  ;
					_Entity.USECURITY_RIGHT	= _ZNCFGTBMEntity.ZSECURITY_RIGHT  ;
				}
				else
				{
					_Entity.Exceptions.Add(new LogisticException("VART_CODE", "DataNotFd", ""));
				}
				 
            }
			else
			{
				_Entity.Exceptions.Add(new LogisticException("VART_CODE", "DataNotFd", ""));
			}
			
			return _Entity;
        }

		/// <summary>
        /// Delete 메서드.
        /// ATVT_CODE가 DELETE일 경우 기존 데이터 삭제 처리를 하는 영역입니다.
		/// DeleteEntity() 메서드를 이용하여 데이터 삭제를 처리할 수 있습니다.
        /// </summary>		
        public UID02166AE Delete(UID02166AE _Entity)
        {
            // Requires the DELETE right; otherwise NotDeleteRight is added.
            if(! _DocsPermission.AccessRight(this.objDefault.UID_CODE, base.ZZLOGON_ID, "DELETE"))
            {
				_Entity.Exceptions.Add(new LogisticException(this.objDefault.UID_CODE, "NotDeleteRight", "")); 
                return _Entity;
            }

			_Entity.ATVT_CODE = "DELETE";
			// An empty code stops the delete with DataMiss before any read.
			if (_Entity.VART_CODE == "")
			{
				_Entity.Exceptions.Add(new LogisticException("VART_CODE", "DataMiss", ""));
				return _Entity;
			}
			
            this.objRetrieveEntity     = new CriteriaRetrieve(typeof(ZNCFGTBMEntity));
            this.objCondition          = this.objRetrieveEntity.NewCondition();

            // Matching follows Update, but the data permission helper contributes DeleteCondition
            // instead.
            this.objCondition.Equals("VART_CODE", _Entity.VART_CODE);

            this.objCondition.Equals("LOGON_ID", "Everyone");
            this.objCondition.Equals("ROLE_CODE", "UXDefault");
            _DataPermission.DeleteCondition(this.objCondition);

            EntityObject _EntityObject = base.Trans.RetrieveEntity(this.objRetrieveEntity);
            if (_EntityObject != null)
            {
				if(_EntityObject.Verified)
				{
					// A successful delete leaves the entity without new exceptions, which is how
					// the caller sees success.
					base.Trans.DeleteEntity(_EntityObject);
				}
				else
				{
					_Entity.Exceptions.Add(new LogisticException("VART_CODE", "DataNotFd", ""));
					return _Entity;
				}				 
            }
			else
			{
				_Entity.Exceptions.Add(new LogisticException("VART_CODE", "DataNotFd", ""));
			}
			
			return _Entity;
        }

		/// <summary>
        /// UserDefine 메서드.
        /// 일반화된 UserMethod 흐름 구현.
        /// UD_CODE에 정의된 UserMethod 분기하여 처리하고자 할 경우 구현하는 영역입니다.
        /// </summary>		
        public UID02166AE UserDefine(XEventArgs objEventArgs, UID02166AE _Entity)
        {
			// Hook for user methods; it does no work and returns the entity as given.
			return _Entity;
		}
    }
}
