using Xunit;

public class SaveDataTests
{
	[Theory]
	[InlineData("0.9.0", "1.0.0", false)]
	[InlineData("1.0.0", "1.0.0", true)]
	[InlineData("1.2.0", "1.0.0", true)]
	[InlineData("", "1.0.0", true)]
	public void An_older_save_is_told_apart_from_the_last_stable_version(string saved, string stable, bool upToDate)
	{
		Assert.Equal(upToDate, TG_SaveDataManager.CompareVersion(saved, stable));
	}

	[Fact]
	public void A_save_text_encrypted_with_the_key_decrypts_back()
	{
		string text = new string('x', 5000) + "{\"souls\":42}";
		string cipher = TG_SaveDataManager.EncryptString(text, TG_SaveDataManager.KEY);
		Assert.NotEqual(text, cipher);
		Assert.Equal(text, TG_SaveDataManager.DecryptString(cipher, TG_SaveDataManager.KEY));
	}
}
