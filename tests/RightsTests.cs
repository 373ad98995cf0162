/*
 * Tests screen rights and row-level security. Logons are seeded in ZZLIVE, their rights on this
 * screen in ZZRIGHT, and BRANCH's security code BR with right 30 in ZZDATA_AUTH. Two further tests
 * check that ZZCDF rows become typed controls and that Edit keeps the current row.
 */
using Xunit;
using static UID02166ATests.Screen;

namespace UID02166ATests
{
	public class RightsTests
	{
		public RightsTests()
		{
			// GUEST has no right, VIEWER and ALL have only ACCESS, and BRANCH has every right
			// including SECURITY_CODE. Its data authority gives BR and 30.
			NewDatabase(@"
				INSERT INTO ZZLIVE (LIVE_BLOCK, LOGON_ID) VALUES ('GUEST', 'GUEST'), ('VIEWER', 'VIEWER'), ('BRANCH', 'BRANCH'), ('ALL', 'ALL');
				INSERT INTO ZZRIGHT (UID_CODE, LOGON_ID, RIGHT_CODE) VALUES ('UID02166A', 'VIEWER', 'ACCESS'), ('UID02166A', 'ALL', 'ACCESS'),
					('UID02166A', 'BRANCH', 'ACCESS'), ('UID02166A', 'BRANCH', 'ADDNEW'), ('UID02166A', 'BRANCH', 'UPDATE'), ('UID02166A', 'BRANCH', 'DELETE'), ('UID02166A', 'BRANCH', 'SECURITY_CODE');
				INSERT INTO ZZDATA_AUTH (LOGON_ID, TABLE_NAME, SECURITY_CODE1, SECURITY_RIGHT) VALUES ('BRANCH', 'ZNCFGTBM', 'BR', 30);");
		}

		[Fact]
		public void ALogonWithoutARightGetsItsExceptionAndNothingIsWritten()
		{
			// Without ACCESS the screen loads nothing: it shows NotAccessRight, no row and an
			// empty list.
			string page = Open("ZZLiveBlock=GUEST");
			Assert.Equal(new[] { "UID02166A NotAccessRight" }, Exceptions(page));
			Assert.Equal("", Code(page));
			Assert.Empty(ListCodes(page));

			page = Open("ZZLiveBlock=VIEWER");
			Assert.Equal("COMPANY_NAME", Code(page));
			// VIEWER sees the row but not the security or audit captions, which are absent, while
			// the screen's UID caption still shows.
			Assert.Null(Caption(page, "Txt_ZNCFGTBM_USECURITY_CODE1"));
			Assert.Null(Caption(page, "Txt_ZNCFGTBM_UZADD_USER"));
			Assert.Equal("UID02166A", Caption(page, "Txt_ZNCFGTBM_XUID_CODE"));

			// Each write needs its own right. The final count of 5 and the unchanged COMPANY_NAME
			// value show that none of the refused writes reached the table.
			Assert.Equal(new[] { "UID02166A NotAddnewRight" }, Exceptions(Click(Click(page, "New"), "Save", "Txt_ZNCFGTBM_VART_CODE=X1", "Txt_ZNCFGTBM_VART_NAME01=X", "Txt_ZNCFGTBM_VART_VALUE=1")));
			Assert.Equal(new[] { "UID02166A NotUpdateRight" }, Exceptions(Click(Click(page, "Edit"), "Save", "Txt_ZNCFGTBM_VART_VALUE=Other Co.")));
			Assert.Equal(new[] { "UID02166A NotDeleteRight" }, Exceptions(Click(page, "Delete")));
			Assert.Equal("5|Example Trading Co.", Scalar("SELECT COUNT(*) || '|' || MAX(CASE VART_CODE WHEN 'COMPANY_NAME' THEN VART_VALUE END) FROM ZNCFGTBM"));
		}

		[Fact]
		public void AVariableIsSeenAndChangedOnlyByLogonsWhoseSecurityCodesItCarries()
		{
			// A row saved by BRANCH carries its ZZDATA_AUTH code BR and right 30.
			string page = Click(Click(Open("ZZLiveBlock=BRANCH"), "New"), "Save", "Txt_ZNCFGTBM_VART_CODE=BR_PRINTER", "Txt_ZNCFGTBM_VART_NAME01=Branch printer", "Txt_ZNCFGTBM_VART_VALUE=lp0");
			Assert.Equal("BR|30", Scalar("SELECT ZSECURITY_CODE1 || '|' || ZSECURITY_RIGHT FROM ZNCFGTBM WHERE VART_CODE = 'BR_PRINTER'"));
			Assert.Equal("BR 30", Caption(page, "Txt_ZNCFGTBM_USECURITY_CODE1") + " " + Caption(page, "Txt_ZNCFGTBM_USECURITY_RIGHT"));
			// BRANCH sees only rows stamped BR, so First lands on BR_PRINTER and Next from there
			// reports DataEOF.
			page = Click(page, "First");
			Assert.Equal("BR_PRINTER 30", Code(page) + " " + Caption(page, "Txt_ZNCFGTBM_USECURITY_RIGHT"));
			page = Click(Click(page, "Edit"), "Save", "Txt_ZNCFGTBM_VART_VALUE=lp1");
			Assert.Equal("lp1 30", Scalar("SELECT VART_VALUE FROM ZNCFGTBM WHERE VART_CODE = 'BR_PRINTER'") + " " + Caption(page, "Txt_ZNCFGTBM_USECURITY_RIGHT"));
			Assert.Equal(new[] { "VART_CODE DataEOF DataEOF" }, Exceptions(Click(page, "Next")));

			// LOCAL sees the seeded rows but not BR_PRINTER. The link loads an empty form, editing
			// or deleting it reports DataNotFd, and its value stays lp1.
			page = Open("ZZLiveBlock=LOCAL&lnk_ZNCFGTBM_VART_CODE=BR_PRINTER");
			Assert.Equal("", Field(page, "Txt_ZNCFGTBM_VART_NAME01"));
			string first = Click(page, "First");
			Assert.Equal("COMPANY_NAME 50", Code(first) + " " + Caption(first, "Txt_ZNCFGTBM_USECURITY_RIGHT"));
			Assert.Equal(new[] { "VART_CODE DataNotFd" }, Exceptions(Click(Click(page, "Edit"), "Save", "Txt_ZNCFGTBM_VART_NAME01=Mine", "Txt_ZNCFGTBM_VART_VALUE=lp2")));
			Assert.Equal(new[] { "VART_CODE DataNotFd" }, Exceptions(Click(page, "Delete")));
			Assert.Equal("lp1", Scalar("SELECT VART_VALUE FROM ZNCFGTBM WHERE VART_CODE = 'BR_PRINTER'"));

			// ALL holds only ACCESS yet sees BR_PRINTER first and ZZOrderByAsc last, so every row
			// is visible to it.
			Assert.Equal("BR_PRINTER", Code(Open("ZZLiveBlock=ALL")));
			Assert.Equal("ZZOrderByAsc", Code(Click(Open("ZZLiveBlock=ALL"), "Last")));
		}

		[Fact]
		public void EachCustomFieldRowBecomesAControlOfItsTypeAmongTheFixedFields()
		{
			// Four ZZCDF rows add custom fields. The type code picks the control: D gives a date,
			// L a checkbox, N a number and an empty code a text box. COLUMN_NULLABLE 0 marks
			// Locked as compulsory, and LABEL_ID lbl_WEIGHT takes its caption from ZZCAPTION.
			Sql(@"INSERT INTO ZZCDF (UID_CODE, CDF_CODE, CDF_NAME01, CDF_TP_CODE, CDF_LENGTH, COLUMN_NULLABLE, LABEL_ID, ORDINAL) VALUES
					('UID02166A', 'REVIEW_ON', 'Review date', 'D', 10, 1, '', 107000), ('UID02166A', 'LOCKED', 'Locked', 'L', 0, 0, '', 108000),
					('UID02166A', 'WEIGHT', 'Weight', 'N', 8, 1, 'lbl_WEIGHT', 114000), ('UID02166A', 'NOTE', 'Note', '', 40, 1, '', 104000);
				INSERT INTO ZZCAPTION (UID_CODE, LABEL_ID, CAPTION) VALUES ('UID02166A', 'lbl_WEIGHT', 'Weight in kg');");
			string page = Open();

			Assert.Contains(">Review date</label> <input type=\"date\" name=\"Txt_CDF_REVIEW_ON\"", page);
			Assert.Contains(">Locked *</label> <input type=\"checkbox\" name=\"Txt_CDF_LOCKED\"", page);
			Assert.Contains(">Weight in kg</label> <input type=\"number\" step=\"any\" name=\"Txt_CDF_WEIGHT\"", page);
			Assert.Contains(">Note</label> <input type=\"text\" name=\"Txt_CDF_NOTE\"", page);
			// The labels must appear in this order, so each custom field's ORDINAL places it among
			// the fixed fields.
			string[] order = { "Txt_CDF_NOTE", "Txt_ZNCFGTBM_VART_CODE", "Txt_ZNCFGTBM_VART_NAME01", "Txt_CDF_REVIEW_ON", "Txt_CDF_LOCKED", "Txt_ZNCFGTBM_VART_CLASS_CODE", "Txt_ZNCFGTBM_ACTIVE_BIT", "Txt_CDF_WEIGHT" };
			for (int i = 1; i < order.Length; i++)
			{
				Assert.True(page.IndexOf("for=\"" + order[i - 1] + "\"") < page.IndexOf("for=\"" + order[i] + "\""), order[i - 1] + " before " + order[i]);
			}
		}

		[Fact]
		public void AUserDefinedEventKeepsTheVariableAndTakesTheEventsStatus()
		{
			// Edit keeps FISCAL_START, swaps the Edit button for Save and renders the value as
			// editable, with no readonly attribute, at size 25.
			string page = Click(Click(Open(), "Next"), "Edit");

			Assert.Equal("FISCAL_START", Code(page));
			Assert.Contains(">Save</button>", page);
			Assert.DoesNotContain(">Edit</button>", page);
			Assert.Contains("value=\"2026-01-01\" size=\"25\">", page);
			Assert.Empty(Exceptions(page));
		}
	}
}
