/*
 * Checks three things in ObjectsContainer: that a save and load round trip keeps the cells and the
 * selected index under a temporary XDG_DATA_HOME, that insert and remove ignore indexes outside
 * the list, and that ClearAll zeroes every cell while ReturnToDefault leaves one zero cell at
 * index 0.
 */
using System;
using System.IO;
using Xunit;

namespace MuxCalc.Tests
{
	public class ObjectsContainerTests
	{
		[Fact]
		public void SaveThenLoadKeepsCellsAndSelectedIndex()
		{
			string dataHome = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			// LocalApplicationData follows XDG_DATA_HOME only when that folder exists; the backslashed save path lands beside it
			Directory.CreateDirectory(Path.Combine(dataHome, "data"));
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(dataHome, "data"));
			try {
				Assert.Null(ObjectsContainer.Load());

				var saved = new ObjectsContainer();
				saved.InsertObject(-2.5, 0);
				// A new container holds one 0 cell, so inserting -2.5 at 0 and then 7 at 1 gives
				// -2.5, 7, 0.
				saved.InsertObject(7, 1);
				saved.index = 2;
				ObjectsContainer.Save(saved);

				var loaded = ObjectsContainer.Load();
				Assert.Equal(new[] { -2.5, 7, 0 }, loaded.objects);
				Assert.Equal(2, loaded.index);
			} finally {
				Directory.Delete(dataHome, true);
			}
		}

		[Fact]
		public void InsertAndRemoveIgnoreIndexesOutOfRange()
		{
			var container = new ObjectsContainer();
			container.InsertObject(1, 0);
			// With two cells, index 5 is past the end, so nothing is added.
			container.InsertObject(2, 5);
			Assert.Equal(new double[] { 1, 0 }, container.objects);

			container.RemoveObjectAtIndex(2);
			container.RemoveObjectAtIndex(-1);
			Assert.Equal(new double[] { 1, 0 }, container.objects);
			container.RemoveObjectAtIndex(1);
			Assert.Equal(new double[] { 1 }, container.objects);
		}

		[Fact]
		public void ReturnToDefaultLeavesOneZeroCellAndClearAllZeroesEveryCell()
		{
			var container = new ObjectsContainer();
			container.InsertObject(3, 0);
			container.InsertObject(4, 0);
			container.ClearAll();
			Assert.Equal(new double[] { 0, 0, 0 }, container.objects);

			// SetObject replaces cell 1 instead of inserting, so the list keeps three cells before
			// the reset.
			container.SetObject(5, 1);
			container.index = 1;
			container.ReturnToDefault();
			Assert.Equal(new double[] { 0 }, container.objects);
			Assert.Equal(0, container.index);
		}
	}
}
