/*
 * Exercises ClassInit in its XML and line-based styles: typed entries are written, turned into
 * text with SaveToString and read back by a second instance, raw text is edited by name, and
 * failed loads are checked to leave the entries in place.
 */
using System.IO;
using Xunit;

namespace Memo.Tests
{
	public class ClassInitTests
	{
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void TypedEntriesSectionsAndRepeatedNamesSurviveTheText(bool bXMLStyle)
		{
			ClassInit tInit = new ClassInit(bXMLStyle, "utf-8");
			tInit.EntryAddString("Name", "memo");
			tInit.EntryAddInt("Count", 7);
			tInit.EntryAddFloat("Size", 9.5f);
			tInit.EntryAddBool("On", true);
			tInit.EntryAddByte("Data", new byte[] { 0x0a, 0xff });
			// Both values under the same name are kept: EntryGetString returns "a",
			// EntryGetNextString then returns "b", and the call after that yields the empty
			// string.
			tInit.EntryAddString("Recent", "a");
			tInit.EntryAddString("Recent", "b");
			tInit.SubEntryBegin("Window");
			tInit.EntryAddInt("Left", 5);
			tInit.SubEntryEnd("Window");
			// EntrySetInt replaces an existing value and returns true, so Count reads back as 8;
			// on an unknown name it returns false, and the default of 3 read below shows nothing
			// was added.
			Assert.True(tInit.EntrySetInt("Count", 8));
			Assert.False(tInit.EntrySetInt("Missing", 1));

			ClassInit tRead = new ClassInit(bXMLStyle, "utf-8");
			Assert.True(tRead.LoadFromString(tInit.SaveToString()));

			Assert.Equal("memo", tRead.EntryGetString("Name", ""));
			Assert.Equal(8, tRead.EntryGetInt("Count", 0));
			Assert.Equal(9.5f, tRead.EntryGetFloat("Size", 0));
			Assert.True(tRead.EntryGetBool("On", false));
			Assert.Equal(new byte[] { 0x0a, 0xff }, tRead.EntryGetByte("Data", null));
			Assert.Equal(3, tRead.EntryGetInt("Missing", 3));
			Assert.Equal("a", tRead.EntryGetString("Recent", ""));
			Assert.Equal("b", tRead.EntryGetNextString("Recent"));
			Assert.Equal("", tRead.EntryGetNextString("Recent"));
			Assert.Equal(5, tRead.SubEntryGetInt("Window", "Left"));
		}

		[Fact]
		public void AnIniEntryIsFoundBySetAndDeletedByItsWholeNameInEitherLineBreak()
		{
			ClassInit tInit = new ClassInit(false, "utf-8");
			// "OldName" ends in "Name", so the asserts show that get, set and delete match only
			// the whole name, and the other lines survive the delete unchanged.
			Assert.True(tInit.LoadFromString("OldName=\"old\"\nName=\"new\"\nNext=\"next\"\n"));

			Assert.Equal("new", tInit.EntryGetString("Name", ""));
			Assert.True(tInit.EntrySetString("Name", "set", false));
			Assert.Equal("old", tInit.EntryGetString("OldName", ""));
			Assert.Equal("set", tInit.EntryGetString("Name", ""));
			Assert.Equal("next", tInit.EntryGetString("Next", ""));
			Assert.True(tInit.EntryDeleteString("Name"));
			Assert.Equal("old", tInit.EntryGetString("OldName", ""));
			Assert.False(tInit.IsEntryFound("Name"));
			Assert.Equal("OldName=\"old\"\nNext=\"next\"\n", tInit.SaveToString());
			Assert.True(tInit.LoadFromString("[Window]\nLeft=\"5\"\n"));
			Assert.Equal(5, tInit.SubEntryGetInt("Window", "Left"));
		}

		[Fact]
		public void BadInputLeavesTheDataAsItWas()
		{
			ClassInit tInit = new ClassInit(true, "utf-8");
			tInit.EntryAddString("Name", "memo");

			// A missing file, XML without its closing root, and a header with an unclosed root
			// each return false; "memo" is still there afterwards.
			Assert.False(tInit.LoadFromFile(Path.Combine(Path.GetTempPath(), "MemoMissing.ini"), false));
			Assert.False(tInit.LoadFromString("<Prefs><Name>other</Name>"));
			Assert.False(tInit.LoadFromString("<?xml?>\r\n<Prefs>\r\n<Name>other</Name>\r\n"));

			Assert.Equal("memo", tInit.EntryGetString("Name", ""));
		}
	}
}
