using System;
using System.IO;
using Host;
using mySystem.io;
using Xunit;

namespace Game.Tests
{
	// The park's save and continue rest on RecordStore: ids from 0 without gaps, kept in the
	// folder the host sets, and a read of a record never written fails.
	public class RecordStoreTests
	{
		[Fact]
		public void RecordsKeepTheirIdsAcrossOpensAndAMissingRecordThrows()
		{
			string dir = Path.Combine(Path.GetTempPath(), "rs-" + Guid.NewGuid());
			new Runner(dir);
			RecordStore.writeRecord("system", 2, new byte[] { 7, 8 });
			RecordStore rs = RecordStore.openRecordStore("system");
			Assert.Equal(3, rs.getNumRecords());
			Assert.Equal(0, rs.getRecordSize(1));
			Assert.Equal(new byte[] { 7, 8 }, RecordStore.readRecord("system", 2));
			Assert.Equal(3, rs.addRecord(100));
			Assert.ThrowsAny<IOException>(() => RecordStore.readRecord("system", 9));
		}
	}
}
