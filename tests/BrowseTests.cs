/*
 * Checks how the configuration-variable screen browses its rows. It covers the first render, the
 * toolbar moving through rows in code order, and the exceptions raised past either end or on an
 * empty table. Each test chains Open and Click, and each Click takes the page returned by the step
 * before it.
 */
using Xunit;
using static UID02166ATests.Screen;

namespace UID02166ATests
{
	public class BrowseTests
	{
		/// <summary>
		/// xUnit builds a new instance for every test, so NewDatabase runs before each one and
		/// every test starts from the same seeded rows.
		/// </summary>
		public BrowseTests()
		{
			NewDatabase();
		}

		[Fact]
		public void OpeningTheScreenShowsTheFirstVariableWithCaptionsToolbarLookupAndList()
		{
			string page = Open();

			Assert.Equal("COMPANY_NAME", Code(page));
			Assert.Equal("Company name", Field(page, "Txt_ZNCFGTBM_VART_NAME01"));
			Assert.Equal("APP", Field(page, "Txt_ZNCFGTBM_VART_CLASS_CODE"));
			Assert.Contains("<option value=\"USR\">User</option>", page);
			Assert.Equal("C", Field(page, "Txt_ZNCFGTBM_VART_TP_CODE"));
			Assert.Contains("<option value=\"N\">Numeric</option>", page);
			Assert.Equal("Example Trading Co.", Field(page, "Txt_ZNCFGTBM_VART_VALUE"));
			Assert.Equal("True", Field(page, "Txt_ZNCFGTBM_ACTIVE_BIT"));
			Assert.Contains(">Variable code *</label>", page);
			Assert.Contains(">Next</button>", page);
			Assert.Contains(">Lookup</button>", page);
			// The seeded table holds these five codes, and the list shows them in code order.
			Assert.Equal(new[] { "COMPANY_NAME", "FISCAL_START", "PAGE_SIZE", "ZZLOOKUP_ANY_COLUMN", "ZZOrderByAsc" }, ListCodes(page));
			Assert.Equal("HQ", Caption(page, "Txt_ZNCFGTBM_USECURITY_CODE1"));
			Assert.Equal("ADMIN", Caption(page, "Txt_ZNCFGTBM_UZADD_USER"));
			Assert.Equal("UID02166A", Caption(page, "Txt_ZNCFGTBM_XUID_CODE"));
			Assert.Empty(Exceptions(page));

			// A recursive CTE adds V1 to V12, so the table holds 17 rows. The list still shows 15,
			// the same number the seeded PAGE_SIZE row holds.
			Sql("WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 12) INSERT INTO ZNCFGTBM (VART_CODE) SELECT 'V' || i FROM n");
			Assert.Equal(15, ListCodes(Open()).Count);
		}

		[Fact]
		public void TheToolbarMovesThroughTheVariablesInCodeOrder()
		{
			string page = Click(Open(), "Next");
			Assert.Equal("FISCAL_START", Code(page));
			page = Click(page, "Next");
			Assert.Equal("PAGE_SIZE", Code(page));
			page = Click(page, "Previous");
			Assert.Equal("FISCAL_START", Code(page));
			page = Click(page, "Last");
			Assert.Equal("ZZOrderByAsc", Code(page));
			page = Click(page, "First");
			Assert.Equal("COMPANY_NAME", Code(page));
		}

		[Fact]
		public void BrowsingPastEitherEndOrAnEmptyTableShowsItsExceptionAndKeepsTheVariable()
		{
			string page = Click(Open(), "Previous");
			// Each expected string joins the exception's Name, Logistic and Refx with spaces, as
			// the page lists them.
			Assert.Equal(new[] { "VART_CODE DataBOF DataBOF" }, Exceptions(page));
			Assert.Equal("COMPANY_NAME", Code(page));

			// Last then Next runs off the far end the same way, reports DataEOF and keeps the last
			// row.
			page = Click(Click(page, "Last"), "Next");
			Assert.Equal(new[] { "VART_CODE DataEOF DataEOF" }, Exceptions(page));
			Assert.Equal("ZZOrderByAsc", Code(page));

			// With every row deleted, even First has nothing to load and reports DataBlank.
			Sql("DELETE FROM ZNCFGTBM");
			Assert.Equal(new[] { "VART_CODE DataBlank DataBlank" }, Exceptions(Click(page, "First")));
		}
	}
}
