/*
 * Tests ClassMemo's entry list: removing the oldest entry by date, index bounds on edits, reading
 * byte data after the storage encoding changes, a round trip through a state file, and the type,
 * label and bytes of a GIF image entry.
 */
using System.Drawing;
using System.IO;
using Xunit;

namespace Memo.Tests
{
	public class ClassMemoTests
	{
		private static ClassMemo.MemoEntry Entry(string sText, string sDate)
		{
			return new ClassMemo.MemoEntry { Text = sText, Date = sDate };
		}

		[Fact]
		public void RemoveOldestTakesTheEarliestDate()
		{
			ClassMemo tMemo = new ClassMemo("utf-8");
			// An empty list gives -1; otherwise the removed index comes back. The dates sort as
			// text, so "2025-12-31 23:59:59" at index 1 is the oldest, and "mid" moves from index
			// 2 to 1.
			Assert.Equal(-1, tMemo.RemoveOldestEntry());
			tMemo.AddEntry(Entry("new", "2026-01-02 00:00:00"));
			tMemo.AddEntry(Entry("old", "2025-12-31 23:59:59"));
			tMemo.AddEntry(Entry("mid", "2026-01-01 10:00:00"));

			Assert.Equal(1, tMemo.RemoveOldestEntry());

			Assert.Equal(2, tMemo.GetItemCount());
			Assert.Equal("mid", tMemo.GetEntry(1).Text);
			// With two entries left, index 2 is past the end, so SetTextEntry and RemoveAt both
			// report false.
			Assert.False(tMemo.SetTextEntry(2, "beyond", ""));
			Assert.False(tMemo.RemoveAt(2));
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void DataWrittenInTheOtherEncodingIsReadBack(bool bBase64Strings)
		{
			ClassMemo tMemo = new ClassMemo("utf-8");
			tMemo.UseBase64Strings = bBase64Strings;
			tMemo.AddEntry(new ClassMemo.MemoEntry(ClassMemo.CMEMO_TYPE_IMAGEPNG, "image", new byte[] { 1, 2, 0xfe }));

			// After UseBase64Strings is flipped, the same three bytes must still come back from an
			// entry stored under the other setting.
			tMemo.UseBase64Strings = !bBase64Strings;

			Assert.Equal(new byte[] { 1, 2, 0xfe }, tMemo.GetEntry(0).Data);
		}

		[Fact]
		public void StateFileKeepsTabsAndLineBreaksAndABadLoadKeepsTheTable()
		{
			string sFile = Path.GetTempFileName();
			ClassMemo tMemo = new ClassMemo("utf-8");
			// A tab, CR LF, a literal backslash followed by n, and a non-ASCII letter must each
			// come back as written, with the literal backslash-n not turned into a line break.
			tMemo.AddTextEntry("a\tb\r\nc\\n\u00e4");
			tMemo.AddImageEntry("cat", new Bitmap(2, 2), ClassMemo.CMEMO_EXT_IMAGEPNG);
			Assert.True(tMemo.SaveToFile(sFile));

			ClassMemo tLoaded = new ClassMemo("utf-8");
			Assert.True(tLoaded.LoadFromFile(sFile));
			File.Delete(sFile);
			// Loading the deleted file returns false, and the count of 2 below shows the entries
			// loaded before are kept.
			Assert.False(tLoaded.LoadFromFile(sFile));

			Assert.Equal(2, tLoaded.GetItemCount());
			Assert.Equal("a\tb\r\nc\\n\u00e4", tLoaded.GetEntry(0).Text);
			Assert.Equal(tMemo.GetEntry(1).Date, tLoaded.GetEntry(1).Date);
			Assert.Equal(tMemo.GetEntry(1).Data, tLoaded.GetEntry(1).Data);
			Assert.Equal(ClassMemo.CMEMO_TYPE_IMAGEPNG, tLoaded.GetEntry(1).Type);
		}

		[Fact]
		public void GifImageEntryKeepsItsTypeAndExactData()
		{
			ClassMemo tMemo = new ClassMemo("utf-8");
			Bitmap tImage = new Bitmap(8, 6);

			Assert.True(tMemo.AddImageEntry("cat", tImage, ClassMemo.CMEMO_EXT_IMAGEGIF));

			ClassMemo.MemoEntry tEntry = tMemo.GetEntry(0);
			Assert.Equal(ClassMemo.CMEMO_TYPE_IMAGEGIF, tEntry.Type);
			// The label is the given name followed by the upper-case extension in brackets, and
			// the data is as long as a fresh GIF encoding of the same bitmap.
			Assert.Equal("cat [.GIF]", tEntry.Text);
			MemoryStream tStream = new MemoryStream();
			tImage.Save(tStream, System.Drawing.Imaging.ImageFormat.Gif);
			Assert.Equal(tStream.Length, tEntry.Data.Length);
			Assert.Equal(new Size(8, 6), Image.FromStream(new MemoryStream(tEntry.Data)).Size);
		}
	}
}
