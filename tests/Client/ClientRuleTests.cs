/*
 * These tests pin down the small parsing and formatting rules the client relies on, calling
 * TableCsv, MsgJson and Utils directly with fixed inputs and no running client. The worked cases
 * are edge cases: a byte-order mark, quoted cells, blank lines, empty cells, int64 values and
 * equal sort keys.
 */
using System.Collections.Generic;
using Net;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// The rules the client jobs rest on: the table parser, message parsing, and the time formats,
    /// bits and comparisons of Utils.
    /// </summary>
    public class ClientRuleTests
    {
        [Fact]
        public void TheTableParserFillsColumnsByNameAndConvertsEachCell()
        {
            // The string starts with a BOM and mixes CRLF and LF line endings; it has a quoted
            // cell holding a comma and doubled quotes, a blank line, and a column (Unknown) that
            // no field matches.
            string csv = "\uFEFFId,Condition,Name,StartTime,Unknown,Label\r\n"
                + "7,DATE,\"a, \"\"quoted\"\" name\",1|2|3,x,\r\n"
                + "\r\n"
                + "8,2,plain,,y,5\n";
            List<EventData> rows = TableCsv.Parse<EventData>(csv);

            Assert.Equal(2, rows.Count);
            Assert.Equal(7, rows[0].Id);
            // An enum cell is read by name (DATE) or by number (2).
            Assert.Equal(ENUM_CONDITION.DATE, rows[0].Condition);
            Assert.Equal("a, \"quoted\" name", rows[0].Name);
            // A cell with pipes becomes an int array, and an empty one becomes null; an empty int
            // cell becomes 0.
            Assert.Equal(new[] { 1, 2, 3 }, rows[0].StartTime);
            Assert.Equal(0, rows[0].Label);
            Assert.Equal(ENUM_CONDITION.BEIGN_LEVEL, rows[1].Condition);
            Assert.Null(rows[1].StartTime);
            Assert.Equal(5, rows[1].Label);
            // A non-numeric value in an int column throws instead of defaulting to 0.
            Assert.Throws<System.FormatException>(() => TableCsv.Parse<EventData>("Id\nseven\n"));
        }

        [Fact]
        public void AReplyParsesIntoItsMessagesAndEachBodyIntoItsClass()
        {
            // Data is itself a JSON string that is parsed a second time into the body's class; a
            // message without Data gets null.
            List<MsgData> reply = MsgJson.JsonDeserializeObject<List<MsgData>>("[{\"MsgId\":2,\"Data\":\"{\\\"Position\\\":3,\\\"Name\\\":\\\"ann\\\"}\"},{\"MsgId\":5}]");
            Assert.Equal(2, reply.Count);
            Assert.Equal(2, reply[0].MsgId);
            Assert.Null(reply[1].Data);

            Net.Data.TopData top = MsgJson.JsonDeserializeObject<Net.Data.TopData>(reply[0].Data);
            Assert.Equal(3, top.Position);

            Dictionary<int, long> byId = MsgJson.JsonDeserializeObject<Dictionary<int, long>>("{\"101\":5,\"7\":9000000000}");
            // String keys become ints, and 9000000000 is beyond int range, so it only fits because
            // the values are long.
            Assert.Equal(9000000000L, byId[7]);
            Assert.Equal(new Dictionary<int, long> { { 1, 2 } }, MsgJson.JsonDeserializeObject<Dictionary<int, long>>(MsgJson.JsonSerializeObject(new Dictionary<string, long> { { "1", 2 } })));
        }

        [Fact]
        public void TimesFormatAsTheScreensShowThem()
        {
            // 1234567890 seconds after the Unix epoch is 2009-02-13 23:31:30 UTC; GetTime's result
            // is turned into UTC before the check.
            Assert.Equal(new System.DateTime(2009, 2, 13, 23, 31, 30, System.DateTimeKind.Utc), Utils.GetTime("1234567890").ToUniversalTime());
        }

        [Fact]
        public void BitsNumbersAndHashesFollowTheirRules()
        {
            // 8 is binary 1000, so bit 3 is set and bit 2 is not; even -1, with all 32 bits set,
            // gives false for index 32.
            Assert.True(Utils.getBitValue(3, 8));
            Assert.False(Utils.getBitValue(2, 8));
            Assert.False(Utils.getBitValue(32, -1));
            // Index 5 ORs 32 into 8 to give 40, while index 40 leaves 8 as it is.
            Assert.Equal(8 | 32, Utils.setGuideCommonValue(5, 8));
            Assert.Equal(8, Utils.setGuideCommonValue(40, 8));
            Assert.Equal("三", Utils.ConvertToChinese("03"));
            Assert.Equal("十二", Utils.ConvertToChinese("12"));
            Assert.Equal("二十", Utils.ConvertToChinese("20"));
            Assert.True(Utils.isInterger("0123"));
            Assert.False(Utils.isInterger("12a"));
            Assert.True(Utils.HasChinese("ab中"));
        }

        [Fact]
        public void ListsSortAsTheirScreensOrderThem()
        {
            List<Net.Data.TowerTopData> tower = new List<Net.Data.TowerTopData>
            {
                new Net.Data.TowerTopData { Progress = 5, Star = 1, FP = 10 },
                new Net.Data.TowerTopData { Progress = 9, Star = 0, FP = 1 },
                new Net.Data.TowerTopData { Progress = 5, Star = 3, FP = 2 },
                new Net.Data.TowerTopData { Progress = 5, Star = 3, FP = 7 },
            };
            tower.Sort(Utils.CompareByTowerTopData);
            Assert.Equal(new[] { 9, 5, 5, 5 }, tower.ConvertAll(t => t.Progress));
            // The order is Progress descending, then Star descending, then FP descending: 9 first,
            // then Star 3 with FP 7 before FP 2, then Star 1.
            Assert.Equal(new long[] { 1, 7, 2, 10 }, tower.ConvertAll(t => (long)t.FP));

            List<Net.Data.MailData> mails = new List<Net.Data.MailData>
            {
                new Net.Data.MailData { IsRead = 1, SendTime = 30 },
                new Net.Data.MailData { IsRead = 0, SendTime = 10 },
                new Net.Data.MailData { IsRead = 0, SendTime = 20 },
            };
            mails.Sort(Utils.CompareByMails);
            // Unread mail (IsRead 0) comes first, newest first (20, then 10), and read mail comes
            // after.
            Assert.Equal(new long[] { 20, 10, 30 }, mails.ConvertAll(m => (long)m.SendTime));
        }
    }
}
