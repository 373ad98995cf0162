/*
 * Holds one row of table ZNCFGTBM, as declared by the AttributeMapping attributes: code, meaning,
 * class code, type code, value setting and an active flag. It also carries state that travels with
 * the row. UID02166AUI hands an instance to the UID02166AM model for each page action and gets an
 * instance back. The returned Exceptions list and DATA_STATUS_CODE decide whether the page commits
 * and shows that row. Besides the mapped columns it holds header codes, six user security codes
 * with a level, and add/change date and user strings, none of which carry mapping attributes.
 */
using System;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
    public class UID02166AE : EntityObject
    {
        #region 類別屬性

        /// <summary>
        /// Every string field starts as an empty string and the flag as false, so a new entity
        /// returns no null from its getters unless a setter is given null.
        /// </summary>
        private String _VART_CODE = "";
        private String _VART_NAME01 = "";
        private String _VART_CLASS_CODE = "";
        private String _VART_TP_CODE = "";
        private String _VART_VALUE = "";
        private bool _ACTIVE_BIT = false;

        /// <summary>
        /// 代碼
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "VART_CODE")]
        public String VART_CODE
        {
            get { return _VART_CODE; }
            set { _VART_CODE = value; }
        }

        /// <summary>
        /// 字義對照
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "VART_NAME01")]
        public String VART_NAME01
        {
            get { return _VART_NAME01; }
            set { _VART_NAME01 = value; }
        }

        /// <summary>
        /// 代碼分類
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "VART_CLASS_CODE")]
        public String VART_CLASS_CODE
        {
            get { return _VART_CLASS_CODE; }
            set { _VART_CLASS_CODE = value; }
        }

        /// <summary>
        /// 類型代碼
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "VART_TP_CODE")]
        public String VART_TP_CODE
        {
            get { return _VART_TP_CODE; }
            set { _VART_TP_CODE = value; }
        }

        /// <summary>
        /// 字義設定
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "VART_VALUE")]
        public String VART_VALUE
        {
            get { return _VART_VALUE; }
            set { _VART_VALUE = value; }
        }

        /// <summary>
        /// 啟用靜態
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ACTIVE_BIT")]
        public bool ACTIVE_BIT
        {
            get { return _ACTIVE_BIT; }
            set { _ACTIVE_BIT = value; }
        }

        #endregion

        #region 接收異常訊息

        /// <summary>
        /// This is a public field, not a property, and each instance creates it empty. UID02166AUI
        /// treats an empty list as success, which means commit and show the returned entity, and it
        /// always copies this list to the view, so entries put here are what the user sees.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();

        #endregion

        #region Header 四碼
        /// <summary>
        /// 使用者編碼
        /// </summary>
        private String _DATA_ATVT_CODE = "";

        /// <summary>
        /// 資料狀態
        /// </summary>
        private String _DATA_STATUS_CODE = "";

        private String _ATVT_CODE = "";

        /// <summary>
        /// 頁面的Table key值
        /// </summary>
        private String _P_DATA = "";

        /// <summary>
        /// 存放Log資訊的物件
        /// </summary>
        private Wxf _Wxf = new Wxf();

        /// <summary>
        /// After a retrieve, UID02166AUI compares this value with the literal "Verified". Any other
        /// value, including the initial empty string, leaves the page showing its previous entity.
        /// </summary>
        public String DATA_STATUS_CODE
        {
            get { return _DATA_STATUS_CODE; }
            set { _DATA_STATUS_CODE = value; }
        }

        public String DATA_ATVT_CODE
        {
            get { return _DATA_ATVT_CODE; }
            set { _DATA_ATVT_CODE = value; }
        }

        public String ATVT_CODE
        {
            get { return _ATVT_CODE; }
            set { _ATVT_CODE = value; }
        }

        public String P_DATA
        {
            get { return _P_DATA; }
            set { _P_DATA = value; }
        }

        /// <summary>
        /// Each entity starts with its own Wxf object; the setter replaces the reference rather
        /// than copying the object.
        /// </summary>
        public Wxf Wxf
        {
            get { return _Wxf; }
            set { _Wxf = value; }
        }

        /// <summary>
        /// This is read-only key text built from VART_CODE alone. For VART_CODE "A01", the string
        /// "VART_CODE=A01" is passed to ZZGeneral.Base64Encoder. VART_CODE is also the key that the
        /// PICKUP branch of UID02166AUI reads after splitting its options on '|' and '=' with
        /// Base64 decoding set.
        /// </summary>
        public String PK_DATA
        {
            get { return ZZGeneral.Base64Encoder("VART_CODE=" + VART_CODE); }
        }

        #endregion

        #region 使用者防禦設定資訊

        /// <summary>
        /// 使用者防禦碼1
        /// </summary>
        private String _USECURITY_CODE1 = "";

        /// <summary>
        /// 使用者防禦碼2
        /// </summary>
        private String _USECURITY_CODE2 = "";

        /// <summary>
        /// 使用者防禦碼3
        /// </summary>
        private String _USECURITY_CODE3 = "";

        /// <summary>
        /// 使用者防禦碼4
        /// </summary>
        private String _USECURITY_CODE4 = "";

        /// <summary>
        /// 使用者防禦碼5
        /// </summary>
        private String _USECURITY_CODE5 = "";

        /// <summary>
        /// 使用者防禦碼6
        /// </summary>
        private String _USECURITY_CODE6 = "";

        /// <summary>
        /// 防禦等級
        /// </summary>
        private int _USECURITY_RIGHT = 50;

        public String USECURITY_CODE1
        {
            get { return _USECURITY_CODE1; }
            set { _USECURITY_CODE1 = value; }
        }

        public String USECURITY_CODE2
        {
            get { return _USECURITY_CODE2; }
            set { _USECURITY_CODE2 = value; }
        }

        public String USECURITY_CODE3
        {
            get { return _USECURITY_CODE3; }
            set { _USECURITY_CODE3 = value; }
        }

        public String USECURITY_CODE4
        {
            get { return _USECURITY_CODE4; }
            set { _USECURITY_CODE4 = value; }
        }

        public String USECURITY_CODE5
        {
            get { return _USECURITY_CODE5; }
            set { _USECURITY_CODE5 = value; }
        }

        public String USECURITY_CODE6
        {
            get { return _USECURITY_CODE6; }
            set { _USECURITY_CODE6 = value; }
        }

        /// <summary>
        /// Starts at 50, while the six codes above start as empty strings.
        /// </summary>
        public int USECURITY_RIGHT
        {
            get { return _USECURITY_RIGHT; }
            set { _USECURITY_RIGHT = value; }
        }

        #endregion

        #region Wxf建檔與更新日期時間與使用者代碼

        /// <summary>
        /// 建檔日期
        /// </summary>
        private String _UZADD_DATE = "";

        /// <summary>
        /// 建檔使用者
        /// </summary>
        private String _UZADD_USER = "";

        /// <summary>
        /// 更新日期
        /// </summary>
        private String _UZCHG_DATE = "";

        /// <summary>
        /// 更新使用者
        /// </summary>
        private String _UZCHG_USER = "";

        /// <summary>
        /// Dates and users are plain strings with no format check here, so whatever text is set is
        /// stored as is.
        /// </summary>
        public String UZADD_DATE
        {
            get { return _UZADD_DATE; }
            set { _UZADD_DATE = value; }
        }

        public String UZADD_USER
        {
            get { return _UZADD_USER; }
            set { _UZADD_USER = value; }
        }

        public String UZCHG_DATE
        {
            get { return _UZCHG_DATE; }
            set { _UZCHG_DATE = value; }
        }

        public String UZCHG_USER
        {
            get { return _UZCHG_USER; }
            set { _UZCHG_USER = value; }
        }
        #endregion Wxf建檔與更新日期時間與使用者代碼

        /// <summary>
        /// Does nothing beyond the field initialisers, which already give every member its starting
        /// value.
        /// </summary>
        public UID02166AE()
        {

        }
    }
}
