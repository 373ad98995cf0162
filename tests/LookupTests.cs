/*
 * Covers the quick lookup, picking a row from the list, and the link and tab paths that decide
 * which variable loads. The lookup column comes from Txt_Quick_Field and the text from
 * Txt_Quick_Lookup. Hidden ZZPanel:UID02166A fields keep the last lookup text and column in the
 * page.
 */
using Xunit;
using static UID02166ATests.Screen;

namespace UID02166ATests
{
	public class LookupTests
	{
		public LookupTests()
		{
			NewDatabase();
		}

		[Fact]
		public void QuickLookupInAnyColumnLoadsTheFirstMatchAndListsTheMatchingRows()
		{
			string page = Open();
			// With ZZLOOKUP_ANY_COLUMN on, the column travels as that fixed value instead of as a
			// select.
			Assert.Equal("ZZLOOKUP_ANY_COLUMN", Field(page, "Txt_Quick_Field"));
			Assert.DoesNotContain("<select name=\"Txt_Quick_Field\"", page);

			// The mixed-case text fiscal YEAR matches only FISCAL_START, which becomes the shown
			// row.
			page = Click(page, "Lookup", "Txt_Quick_Lookup=fiscal YEAR");
			Assert.Equal("FISCAL_START", Code(page));
			Assert.Equal(new[] { "FISCAL_START" }, ListCodes(page));
			Assert.Equal("fiscal YEAR", Field(page, "ZZPanel:UID02166A:lookup"));
			Assert.Equal("ZZLOOKUP_ANY_COLUMN", Field(page, "ZZPanel:UID02166A:column"));

			// A lookup with no match keeps the shown row, empties the list and raises no
			// exception.
			page = Click(page, "Lookup", "Txt_Quick_Lookup=no such text");
			Assert.Equal("FISCAL_START", Code(page));
			Assert.Empty(ListCodes(page));
			Assert.Empty(Exceptions(page));
		}

		[Fact]
		public void WithAnyColumnOffTheLookupSearchesTheChosenColumn()
		{
			// Setting ZZLOOKUP_ANY_COLUMN to NO turns the column into a select, and its first
			// option, VART_CODE, is posted by default.
			Sql("UPDATE ZNCFGTBM SET VART_VALUE = 'NO' WHERE VART_CODE = 'ZZLOOKUP_ANY_COLUMN'");
			string page = Open();
			Assert.Contains("<select name=\"Txt_Quick_Field\"", page);
			Assert.Equal("ZNCFGTBM.VART_CODE", Field(page, "Txt_Quick_Field"));
			Assert.DoesNotContain("value=\"ZZLOOKUP_ANY_COLUMN\"", page);
			Assert.Contains("<option value=\"ZNCFGTBM.VART_VALUE\">Value</option>", page);

			// Searching VART_VALUE for 15 finds PAGE_SIZE. Without a chosen column, the default
			// VART_CODE has no match, so the first row stays and the list is empty.
			Assert.Equal("PAGE_SIZE", Code(Click(page, "Lookup", "Txt_Quick_Field=ZNCFGTBM.VART_VALUE", "Txt_Quick_Lookup=15")));
			page = Click(page, "Lookup", "Txt_Quick_Lookup=15");
			Assert.Equal("COMPANY_NAME", Code(page));
			Assert.Empty(ListCodes(page));
		}

		[Fact]
		public void PickingARowOfTheListLoadsThatVariable()
		{
			// The Pick button at index 2 in the list loads PAGE_SIZE.
			Assert.Equal("PAGE_SIZE", Code(ClickNth(Open(), "Pick", 2)));
		}

		[Fact]
		public void ReturningToTheTabReloadsTheVariableLastShown()
		{
			string page = ClickNth(Open(), "Pick", 2);

			// The tab button reloads PAGE_SIZE, the row last shown, even though COMPANY_NAME is
			// posted in the code field.
			Assert.Equal("PAGE_SIZE", Code(Click(page, "Configuration variables", "Txt_ZNCFGTBM_VART_CODE=COMPANY_NAME")));
		}

		[Fact]
		public void ALinkOpensItsVariableOnTheFirstRequestOnly()
		{
			// A lnk_ code opens its row only when IsPostBack is absent. Once the page posts back,
			// the posted code field wins.
			string page = Open("ZZLiveBlock=LOCAL&lnk_ZNCFGTBM_VART_CODE=PAGE_SIZE");
			Assert.Equal("PAGE_SIZE", Code(page));

			Assert.Equal("FISCAL_START", Code(Open("ZZLiveBlock=LOCAL&IsPostBack=True&Txt_ZNCFGTBM_VART_CODE=FISCAL_START&lnk_ZNCFGTBM_VART_CODE=PAGE_SIZE")));
		}
	}
}
