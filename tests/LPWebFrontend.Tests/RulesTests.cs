/*
 * Calls the front end's helper methods directly, without the site: string validation, placing a
 * search clause into SQL, reading and writing dates, and loading a language. Session builds a
 * cleared instance whose logged-in user has only a date format, which the date methods read.
 */
using System;
using System.Xml;
using Xunit;

namespace LPWebFrontend.Tests
{
	public class RulesTests
	{
		static LPWebFrontend Session(string dateFormat)
		{
			LPWebFrontend session = new LPWebFrontend();
			session.Clear();
			session.userloggedin = new LPWASUser();
			session.userloggedin.DateFormat = dateFormat;
			return session;
		}

		[Fact]
		public void ValidateStringKeepsDatesMailsAndWildcards()
		{
			Assert.Equal("a.b-c_d@x.example 12/31/2005 10:00 *%", LPWebFrontend.ValidateString("a.b-c_d@x.example 12/31/2005 10:00 *%"));
			Assert.Equal("OBrien script", LPWebFrontend.ValidateString("O'Brien <script>"));
			// The semicolon and the double quote are removed, and the outer call leaves the
			// remaining x unchanged.
			Assert.Equal("x", LPWebFrontend.ValidateString(LPWebFrontend.ValidateString("x;\"")));
		}

		[Fact]
		public void IsValidStringRejectsWhatValidateStringTakesAway()
		{
			Assert.True(LPWebFrontend.IsValidString(""));
			Assert.True(LPWebFrontend.IsValidString("secret-1"));
			// Contains apostrophes, which ValidateString removes as in O'Brien above.
			Assert.False(LPWebFrontend.IsValidString("x' OR '1'='1"));
		}

		[Fact]
		public void SearchGoesBeforeTheOuterGroupOrOrderBy()
		{
			LPWebFrontend s = Session("DD/MM/YYYY");
			// The clause goes before the outer GROUP BY. The space already there stays, so two
			// spaces precede WHERE.
			Assert.Equal("SELECT a FROM t A  WHERE A.x=1 GROUP BY a ORDER BY a",
				s.IntegrateSearchInSQL("SELECT a FROM t A GROUP BY a ORDER BY a", " WHERE A.x=1"));
			// GROUP BY and ORDER BY inside parentheses are passed over, and the clause lands
			// before the outer ORDER BY.
			Assert.Equal("SELECT a FROM t A WHERE A.id IN (SELECT max(id) FROM u GROUP BY c ORDER BY c)  AND A.x=1 ORDER BY a",
				s.IntegrateSearchInSQL("SELECT a FROM t A WHERE A.id IN (SELECT max(id) FROM u GROUP BY c ORDER BY c) ORDER BY a", " AND A.x=1"));
			// With neither keyword present, the clause is appended at the end.
			Assert.Equal("SELECT a FROM t  WHERE x=1", s.IntegrateSearchInSQL("SELECT a FROM t", " WHERE x=1"));
		}

		[Theory]
		[InlineData("DD/MM/YYYY", "5/3/2024")]
		[InlineData("MM/DD/YYYY", "3/5/2024")]
		[InlineData("DD.MM.YYYY", "05.03.2024")]
		public void DatesAreReadInTheUsersFormat(string format, string typed)
		{
			// With slashes, a single-digit day and month are accepted; the dotted format is given
			// here with leading zeros.
			Assert.Equal(new DateTime(2024, 3, 5), Session(format).GetDateFromFormated(typed));
		}

		[Fact]
		public void InvalidDatesThrow()
		{
			// 31 February, an ISO date in a dotted format and month 13 each throw.
			Assert.ThrowsAny<Exception>(() => Session("DD.MM.YYYY").GetDateFromFormated("31.02.2024"));
			Assert.ThrowsAny<Exception>(() => Session("DD.MM.YYYY").GetDateFromFormated("2024-03-05"));
			Assert.ThrowsAny<Exception>(() => Session("MM/DD/YYYY").GetDateFromFormated("13/01/2024"));
		}

		[Fact]
		public void ALanguageLoadsWithoutSomeOfItsTexts()
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<languages><language><tagname>german</tagname></language><reference><id>1</id><german>Benutzer</german></reference>"
				+ "<reference><id>2</id><english>Password</english></reference><reference><german>ohne Nummer</german></reference></languages>");
			LPWASLanguage german = new LPWASLanguage(doc.SelectSingleNode("//language"), doc.GetElementsByTagName("reference"));
			Assert.Equal("Benutzer", german.getTextForID(1));
			// A reference without an id is passed over while loading, and one with only an english
			// text gives the german language an empty string.
			Assert.Equal("", german.getTextForID(2));
		}

		[Fact]
		public void SQLDateIsAQuotedLiteral()
		{
			// Zero-padded year-month-day and 24-hour time inside single quotes.
			Assert.Equal("'2005-12-31 08:05:09'", Session("DD/MM/YYYY").GetSQLDate(new DateTime(2005, 12, 31, 8, 5, 9)));
		}
	}
}
