/*
 * Checks start-up persistence and the data tables: saved progress returns after a relaunch while
 * the prefs file shows none of it as plain text, and DataManager returns labelled rows, fills the
 * plain columns from the English ones and shuffles a copy of an array.
 */
using System.IO;
using System.Linq;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void ProgressSurvivesARestartAndIsSavedEncrypted()
	{
		Launch();
		User.Coin = 4321;
		User.PictureBookIds[3] = 1;
		User.save();

		Launch();
		Assert.Equal(4321, User.Coin);
		Assert.Equal(1, User.PictureBookIds[3]);
		// The raw file may show neither the coin value, its key nor the book array as text.
		string saved = File.ReadAllText(prefs);
		Assert.DoesNotContain("4321", saved);
		Assert.DoesNotContain("Coin", saved);
		Assert.DoesNotContain("1,0,0,1", saved);
	}

	[Fact]
	public void DataManagerLabelsRowsUsesEnglishColumnsAndShufflesACopy()
	{
		Launch();
		var sweets = DataManager.GetDataWithLabel("m_sweets");
		Assert.Equal("10", sweets[1]["coin"]);
		Assert.Equal(new[] { "id", "name", "coin", "movement_add", "brain_add", "chubby_add", "failure_add" }, sweets[0].Keys);
		// On a non-Japanese device the _en column also fills the plain one.
		Assert.Equal("Welcome!", DataManager.GetDataWithLabel("m_tutorial_text")[0]["text"]);
		Assert.Equal("Make the sweets and feed them to your pet!", DataManager.GetDataWithLabel("m_tutorial_text")[4]["text"]);

		int[] items = Enumerable.Range(0, 50).ToArray();
		// The source array must stay in order, and the result must hold the same values in a
		// different order.
		int[] shuffled = items.Shuffle();
		Assert.Equal(Enumerable.Range(0, 50), items);
		Assert.Equal(items, shuffled.OrderBy(i => i));
		Assert.NotEqual(items, shuffled);
	}
}
