/*
 * Stores int and string arrays through PlayerPrefsX, saves, restarts the game and checks that they
 * read back unchanged.
 */
using UnityEngine;
using Xunit;

public class PlayerPrefsXTests
{
    [Fact]
    public void ArraysRoundTripThroughPlayerPrefsAndItsFile()
    {
        using (TestGame game = new TestGame())
        {
            Assert.True(PlayerPrefsX.SetIntArray("ints", 3, 1, 2));
            Assert.True(PlayerPrefsX.SetStringArray("names", new string[] { "a", "b" }));
            Assert.False(PlayerPrefsX.SetIntArray("empty"));
            PlayerPrefs.Save();

            game.Restart();
            Assert.Equal(new int[] { 3, 1, 2 }, PlayerPrefsX.GetIntArray("ints"));
            Assert.Equal(new string[] { "a", "b" }, PlayerPrefsX.GetStringArray("names"));
            // The key whose write returned false reads back as an empty array.
            Assert.Empty(PlayerPrefsX.GetIntArray("empty"));
        }
    }
}
