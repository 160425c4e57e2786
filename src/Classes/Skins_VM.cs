/*
 * Builds the skin list from the files with the skin extension in the skin folder, and preselects
 * the skin whose name equals the saved Skin setting.
 */
using System.Collections.ObjectModel;
using System.IO;
using static DupInOut.Data.Credentials.Definitions;
using static DupInOut.MainWindow;
using System.Linq;
using static DupInOut.Data.Settings.Settings;

namespace DupInOut.Classes
{
	public class Skins_VM
	{
		private ObservableCollection<Skin> _skins;
		private Skin _selectedSkin;

		public ObservableCollection<Skin> Skins
		{
			get => _skins;
			set => _skins = value;
		}

		public Skin SelectedSkin
		{
			get => _selectedSkin;
			set => _selectedSkin = value;
		}

		public Skins_VM()
		{
			// GetFiles throws if the folder does not exist.
			var folder = new DirectoryInfo(skinFilesDir);
			var resFiles = folder.GetFiles("*" + skinFileExt);

			_skins = new ObservableCollection<Skin>();

			foreach (var file in resFiles)
			{
				// Every skin gets Id 1, so only Name tells skins apart.
				Skins.Add(new Skin()
				{
					Id = 1,
					Name = Path.GetFileNameWithoutExtension(file.Name)
				});
			}

			var skin = Skins.Where(x => x.Name == Default.Skin).FirstOrDefault();

			// With no equal name, SelectedSkin stays null.
			if (skin != null)
			{
				SelectedSkin = skin;
			}
		}
	}

	public class Skin
	{
		private int _id;
		private string _name;

		public int Id
		{
			get => _id;
			set => _id = value;
		}

		public string Name
		{
			get => _name;
			set => _name = value;
		}
	}
}
