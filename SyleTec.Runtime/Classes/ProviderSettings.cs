namespace SyleTec.Runtime.Classes
{
	/// <summary>
	/// Summary description for ProviderSettings.
	/// </summary>
	public sealed class ProviderSettings
	{
		private string lastProjectId;
		private string lastFolderName;
		/// <summary>
		/// The reader class for the .settings file
		/// </summary>
		private CustomSettings settingsReader;
		/// <summary>
		/// Instanciates this class with the settings file of the given project path in mind.
		/// </summary>
		/// <param name="aProjectPath">The project path</param>
		public ProviderSettings(string aProjectPath)
		{
			settingsReader = new CustomSettings(
				FrameworkShared.CreateSettingsFileName(aProjectPath));
		}

		/// <summary>
		/// The name of the last provider the user created
		/// </summary>
		public string LastProjectId
		{
			get 
			{
				// Each read goes back to the settings file and refreshes the cached field.
				lastProjectId = settingsReader.GetString(FrameworkConstants.SettingsKeyLastProjectId);
				return lastProjectId;
			}
			set 
			{
				// The cache only skips writes equal to the last value read or written; before any
				// read it is null, so assigning null first writes nothing.
				if (lastProjectId != value)
				{
					lastProjectId = value;
					settingsReader.SetValue(FrameworkConstants.SettingsKeyLastProjectId, value);
				}
			}
		}

		/// <summary>
		/// The name of last folder the user used
		/// </summary>
		public string LastFolderName
		{
			get 
			{
				// Same caching rule as LastProjectId.
				lastFolderName = settingsReader.GetString(FrameworkConstants.SettingsKeyLastFolder);
				return lastFolderName;
			}
			set 
			{
				if (lastFolderName != value)
				{
					lastFolderName = value;
					settingsReader.SetValue(FrameworkConstants.SettingsKeyLastFolder, value);
				}
			}
		}

		/// <summary>
		/// The filename
		/// </summary>
		public string FileName
		{
			get {return settingsReader.FileName;}
		}

	}
}
