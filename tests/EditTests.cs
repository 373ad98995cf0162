/*
 * Exercises the screen's insert, update, delete and cancel paths, then reads the table directly to
 * confirm what each save wrote. Each test starts from a freshly seeded database. It drives the
 * screen with Click, passing field values as name=value strings, and compares rows fetched through
 * Row or Scalar.
 */
using Xunit;
using static UID02166ATests.Screen;

namespace UID02166ATests
{
	public class EditTests
	{
		public EditTests()
		{
			NewDatabase();
		}

		private static string Row(string code, string column)
		{
			return Scalar("SELECT " + column + " FROM ZNCFGTBM WHERE VART_CODE = @p0", code);
		}

		[Fact]
		public void NewFillsTheConfiguredDefaultsAndKeepsTheRest()
		{
			// With no default for VART_NAME01, New fills only the configured defaults: the name
			// keeps the text of the row shown before, while the class code changes from APP to
			// USR.
			Sql("DELETE FROM ZZDEFAULT WHERE COLUMN_NAME = 'VART_NAME01'");
			string page = Click(Open(), "New");

			Assert.Equal("", Code(page));
			Assert.Equal("Company name", Field(page, "Txt_ZNCFGTBM_VART_NAME01"));
			Assert.Equal("USR", Field(page, "Txt_ZNCFGTBM_VART_CLASS_CODE"));
			Assert.Equal("C", Field(page, "Txt_ZNCFGTBM_VART_TP_CODE"));
			Assert.Equal("True", Field(page, "Txt_ZNCFGTBM_ACTIVE_BIT"));
			Assert.Contains(">Save</button>", page);
		}

		[Fact]
		public void SavingANewVariableInsertsAllItsFieldsWithTheAuditAndSecurityStamp()
		{
			// Only code, name, class, type and value are posted. ACTIVE_BIT, the add user, the
			// security code and the right come from the screen, giving 1, ADMIN, HQ and 50 in the
			// stored row.
			string page = Click(Click(Open(), "New"), "Save", "Txt_ZNCFGTBM_VART_CODE=TAX_RATE", "Txt_ZNCFGTBM_VART_NAME01=Tax rate",
				"Txt_ZNCFGTBM_VART_CLASS_CODE=APP", "Txt_ZNCFGTBM_VART_TP_CODE=N", "Txt_ZNCFGTBM_VART_VALUE=0.05");

			Assert.Empty(Exceptions(page));
			Assert.Equal("Tax rate|APP|N|0.05|1|ADMIN|HQ|50", Row("TAX_RATE", "VART_NAME01 || '|' || VART_CLASS_CODE || '|' || VART_TP_CODE || '|' || VART_VALUE"
				+ " || '|' || ACTIVE_BIT || '|' || ZADD_USER || '|' || ZSECURITY_CODE1 || '|' || ZSECURITY_RIGHT"));
			Assert.Equal("ADMIN", Caption(page, "Txt_ZNCFGTBM_UZADD_USER"));
			Assert.Equal("HQ", Caption(page, "Txt_ZNCFGTBM_USECURITY_CODE1"));
			Assert.Contains(">Edit</button>", page);

			// Moving away and back reloads the new row from the table. Edit then Save with no
			// changes must also succeed.
			page = Click(Click(page, "Previous"), "Next");
			Assert.Equal("TAX_RATE", Code(page));
			Assert.Equal("Tax rate", Field(page, "Txt_ZNCFGTBM_VART_NAME01"));
			Assert.Empty(Exceptions(Click(Click(page, "Edit"), "Save")));
		}

		[Fact]
		public void SavingANewVariableWithAMistakeShowsItsExceptionAndWritesNothing()
		{
			string form = Click(Open(), "New");
			// Posting empty class and type codes on a blank form yields one DataMiss per required
			// field, in the order asserted.
			Assert.Equal(new[] { "VART_CODE DataMiss", "VART_NAME01 DataMiss", "VART_CLASS_CODE DataMiss", "VART_TP_CODE DataMiss", "VART_VALUE DataMiss" },
				Exceptions(Click(form, "Save", "Txt_ZNCFGTBM_VART_CLASS_CODE=", "Txt_ZNCFGTBM_VART_TP_CODE=")));

			string[] valid = { "Txt_ZNCFGTBM_VART_CODE=X1", "Txt_ZNCFGTBM_VART_NAME01=X" };
			// With code and name valid, the value is checked against the type code: D needs a
			// date, L a boolean and N a number. The exception names VART_TP_CODE and the expected
			// type.
			Assert.Equal(new[] { "VART_TP_CODE INVALID DateTime" }, Exceptions(Click(form, "Save", valid[0], valid[1], "Txt_ZNCFGTBM_VART_TP_CODE=D", "Txt_ZNCFGTBM_VART_VALUE=someday")));
			Assert.Equal(new[] { "VART_TP_CODE INVALID Boolean" }, Exceptions(Click(form, "Save", valid[0], valid[1], "Txt_ZNCFGTBM_VART_TP_CODE=L", "Txt_ZNCFGTBM_VART_VALUE=maybe")));
			Assert.Equal(new[] { "VART_TP_CODE INVALID Numeric" }, Exceptions(Click(form, "Save", valid[0], valid[1], "Txt_ZNCFGTBM_VART_TP_CODE=N", "Txt_ZNCFGTBM_VART_VALUE=ten")));
			// None of the failed saves wrote a row.
			Assert.Equal("0", Scalar("SELECT COUNT(*) FROM ZNCFGTBM WHERE VART_CODE = 'X1'"));

			// A boolean value that passes is stored upper-cased, so yes becomes YES.
			Assert.Empty(Exceptions(Click(form, "Save", valid[0], valid[1], "Txt_ZNCFGTBM_VART_TP_CODE=L", "Txt_ZNCFGTBM_VART_VALUE=yes")));
			Assert.Equal("YES", Row("X1", "VART_VALUE"));

			// A code that already exists gives DataExist with that code as the reference, and the
			// existing row keeps its value 15.
			Assert.Equal(new[] { "VART_CODE DataExist PAGE_SIZE" }, Exceptions(Click(form, "Save", "Txt_ZNCFGTBM_VART_CODE=PAGE_SIZE", valid[1], "Txt_ZNCFGTBM_VART_VALUE=9")));
			Assert.Equal("15", Row("PAGE_SIZE", "VART_VALUE"));
		}

		[Fact]
		public void SavingAnEditedVariableWritesNameValueActiveFlagAndChangeStamp()
		{
			string page = Click(Click(Open(), "Next"), "Edit");
			// An empty ACTIVE_BIT posts as unchecked, so the saved flag is 0. The change user and
			// change date are stamped.
			page = Click(page, "Save", "Txt_ZNCFGTBM_VART_NAME01=Fiscal year start", "Txt_ZNCFGTBM_VART_VALUE=2027-04-01", "Txt_ZNCFGTBM_ACTIVE_BIT=");

			Assert.Empty(Exceptions(page));
			Assert.Equal("Fiscal year start|2027-04-01|0|ADMIN", Row("FISCAL_START", "VART_NAME01 || '|' || VART_VALUE || '|' || ACTIVE_BIT || '|' || ZCHG_USER"));
			Assert.NotEqual("", Row("FISCAL_START", "ZCHG_DATE"));
			Assert.Equal("ADMIN", Caption(page, "Txt_ZNCFGTBM_UZCHG_USER"));

			page = Click(page, "Edit");
			// Deleting the row between Edit and Save leaves the update nothing to find, which
			// gives DataNotFd.
			Sql("DELETE FROM ZNCFGTBM WHERE VART_CODE = 'FISCAL_START'");
			Assert.Equal(new[] { "VART_CODE DataNotFd" }, Exceptions(Click(page, "Save")));
		}

		[Fact]
		public void SavingZZOrderByAscClearsTheSettingsSoTheNextRequestBrowsesDescending()
		{
			// Saving FALSE into ZZOrderByAsc reverses the browse order on the next request. First
			// then lands on ZZOrderByAsc, and Next goes to ZZLOOKUP_ANY_COLUMN.
			string page = Click(Click(Open(), "Last"), "Edit");
			Assert.Equal("ZZOrderByAsc", Code(page));
			page = Click(page, "Save", "Txt_ZNCFGTBM_VART_VALUE=FALSE");

			page = Click(page, "First");
			Assert.Equal("ZZOrderByAsc", Code(page));
			Assert.Equal("ZZLOOKUP_ANY_COLUMN", Code(Click(page, "Next")));
		}

		[Fact]
		public void DeleteRemovesTheVariableAndShowsTheNextOrDataNotFd()
		{
			// Deleting FISCAL_START shows the next row in code order, PAGE_SIZE.
			string page = Click(Click(Open(), "Next"), "Delete");

			Assert.Equal("PAGE_SIZE", Code(page));
			Assert.Equal("0", Scalar("SELECT COUNT(*) FROM ZNCFGTBM WHERE VART_CODE = 'FISCAL_START'"));

			// Removing PAGE_SIZE outside the screen makes the second Delete report DataNotFd.
			Sql("DELETE FROM ZNCFGTBM WHERE VART_CODE = 'PAGE_SIZE'");
			Assert.Equal(new[] { "VART_CODE DataNotFd" }, Exceptions(Click(page, "Delete")));
		}

		[Fact]
		public void CancelReloadsTheFirstVariableInView()
		{
			// Cancel from New ignores the row shown before, FISCAL_START, and reloads the first
			// row in view mode, where the toolbar offers Edit.
			string page = Click(Click(Click(Open(), "Next"), "New"), "Cancel");

			Assert.Equal("COMPANY_NAME", Code(page));
			Assert.Equal("Company name", Field(page, "Txt_ZNCFGTBM_VART_NAME01"));
			Assert.Contains(">Edit</button>", page);
		}
	}
}
