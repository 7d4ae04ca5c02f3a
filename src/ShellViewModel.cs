/*
 * Drives the theme editor's main window. It holds the theme being edited and raises change
 * notifications so that bound Can* properties and menus refresh. Opening and saving each show a
 * busy message and then run a BackgroundWorker. Its DoWork handler reads or writes a zip archive
 * holding one XML theme document plus one entry per sound. Its completion handler either shows the
 * error text or applies the result and clears the busy state. The three menu flags are kept
 * mutually exclusive through CloseAllMenus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using System.Xml.Linq;
using VS2ThemeEditor.Model;
using System.ComponentModel.Composition;
using System.ComponentModel;




namespace VS2ThemeEditor
{
	[Export(typeof(IShell))]
	public partial class ShellViewModel : Screen, IShell
	{
		/// <summary>
		/// The theme being edited. It is null until one is created or opened, and every Can* check
		/// below treats null as nothing loaded.
		/// </summary>
		private Theme _currentTheme;

		private State _activeWaitingState;

		private bool _heartMenuOpen;
		private bool _lungMenuOpen;
		private bool _miscMenuOpen;
		private string _busyMessage;
		private bool _isBusy;
		private bool _canEditState;
		private double _parameterSize;
		private double _parameterSizeSmall;
		private double _stateWidth;
		private double _eventWidth;
		private double _soundWidth;
		private bool _canAddState;
		

		public bool ShowBeta
		{
			// Checked on every read: false when the host's source URI contains one fixed host
			// name, true for any other host.
			get { return !(Application.Current.Host.Source.ToString().Contains("zalrevel.com")); } 
		}

		public List<int> AvailableSimulators
		{
			get
			{
				// A fresh list is built on each read, so a caller can change it without affecting
				// later reads.
				return new List<int>(new int[]{9, 7, 4, 2, 6, 5, 150, 8, 14, 16, 50, 23, 20, 100, 21, 32, 101, 30, 3});
			}
		}


		public Theme CurrentTheme
		{
			get { return _currentTheme; }
			set
			{
				_currentTheme = value;
                // The Can* and cue properties are derived from the theme, so they are re-announced
                // here. A new property that depends on the theme must be added to this list, or
                // its binding will not refresh.
                NotifyOfPropertyChange(() => CurrentTheme);
                NotifyOfPropertyChange(() => CanAddState);
                NotifyOfPropertyChange(() => CanSelectSimulator);
				NotifyOfPropertyChange(() => CanAddEventGroup);
				NotifyOfPropertyChange(() => CanAddEvent);
				NotifyOfPropertyChange(() => CanAddFavorite);
				NotifyOfPropertyChange(() => CanSaveTheme);
				NotifyOfPropertyChange(() => ShouldShowSimulatorCue);
			}
		}




		public State ActiveWaitingState
		{
			get { return _activeWaitingState; }
			set
			{
				_activeWaitingState = value;
				NotifyOfPropertyChange(() => ActiveWaitingState);
			}
		}


		public List<string> AvailableVocalSounds
		{
			get
			{
				// There are three cases. No theme gives null. A theme with sounds gives their
				// names in theme order, in a new list each call. A theme without sounds falls back
				// to the shared FeatureManager list.
				if (CurrentTheme == null)
				{
					return null;
				}
				else if (CurrentTheme.Sounds.Count > 0)
				{
					List<string> soundstrings = new List<string>();
					
					// add all the sounds
					foreach (Sound sound in CurrentTheme.Sounds)
					{
						soundstrings.Add(sound.Name);
					}

					return soundstrings;
				}
				else
				{
					return FeatureManager.Instance.VocalSounds;
				}
			}
		}

		public bool HeartMenuOpen
		{
			get { return _heartMenuOpen; }
			set
			{
				// Opening a menu closes all three first and then sets this one, so at most one
				// menu is open. The nested false assignments do not call CloseAllMenus again, so
				// there is no recursion. Closing a menu leaves the other menus untouched.
				if (value) CloseAllMenus();
				_heartMenuOpen = value;
				NotifyOfPropertyChange(() => HeartMenuOpen);
			}
		}


		public bool LungMenuOpen
		{
			get { return _lungMenuOpen; }
			set
			{
				if (value) CloseAllMenus();
				_lungMenuOpen = value;
				NotifyOfPropertyChange(() => LungMenuOpen);
			}
		}


		public bool MiscMenuOpen
		{
			get { return _miscMenuOpen; }
			set
			{
				if (value) CloseAllMenus();
				_miscMenuOpen = value;
				NotifyOfPropertyChange(() => MiscMenuOpen);
			}
		}
		

		public string BusyMessage
		{
			get { return _busyMessage; }
			set
			{
				_busyMessage = value;
				NotifyOfPropertyChange(() => BusyMessage);
			}
		}

		public bool IsBusy
		{
			get { return _isBusy; }
			set
			{
				_isBusy = value;
				NotifyOfPropertyChange(() => IsBusy);
			}
		}

		public void CloseAllMenus()
		{
			HeartMenuOpen = false;
			LungMenuOpen = false;
            MiscMenuOpen = false;
		}

		
		public void CancelBusy()
		{
			IsBusy = false;
			// Clears the message as well as the flag, so a later busy state does not show stale
			// text.
			BusyMessage = "";
		}

		public void OpenTheme()
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = "SimPad Theme files|*.thm";

			// ShowDialog returns a nullable bool, and a cancelled dialog gives false, so nothing
			// happens.
			if (dialog.ShowDialog().Value == true)
			{
				BusyMessage = "Opening theme...";
				IsBusy = true;

				BackgroundWorker worker = new BackgroundWorker();
				worker.WorkerReportsProgress = false;
				worker.WorkerSupportsCancellation = false;
				worker.DoWork += LoadThemeFromDisk;
				worker.RunWorkerCompleted += ThemeLoaded;
				
				try
				{
					// The stream is opened here on the UI side and handed to the worker, which
					// closes it. If opening throws, IsBusy stays true and the overlay shows the
					// error text in place of the progress message.
					worker.RunWorkerAsync(dialog.File.OpenRead());
				}
				catch (Exception error)
				{
					BusyMessage = "\n\nCouldn't open file because:\n" + error.Message;
				}
			}
		}

		


		private void LoadThemeFromDisk(object sender, DoWorkEventArgs e)
		{
			ZipFile file = null;
			FileStream stream = e.Argument as FileStream;
			var mem = new MemoryStream(100000000);
			// ZipFile needs a seekable stream to read the archive directory, so the whole file is
			// copied into memory first and the file stream is closed once it is copied.
			stream.CopyTo(mem);	
			stream.Close();
			file = new ZipFile(mem);
			Theme theme = null;

			// find the theme xml among the zip entries
			foreach (ZipEntry entry in file)
			{
				Stream zipStream = file.GetInputStream(entry);
				// Every entry ending in .xml is parsed, so if an archive holds several, the theme
				// from the last one read wins. Sound entries are matched by name afterwards.
				if (entry.Name.EndsWith(".xml"))
				{
					ThemeFile themeFile = new ThemeFile();
					themeFile.Name = entry.Name;
					themeFile.Document = XDocument.Load(zipStream);
					theme = ReadThemeFromDocument(themeFile.Document);
				}
			}
				

			// For each sound, find its binary data inside the zip and read it into the buffers
           
			foreach (Sound soundEntry in theme.Sounds)
			{
				// Sounds are looked up by the FileName stored in the XML, and a missing entry
				// leaves that sound's stream as it was. Position is reset before copying so the
				// data lands at the start, and again after copying so later readers start from the
				// beginning.
				ZipEntry entry = file.GetEntry(soundEntry.FileName);
				if (entry != null)
				{
					Stream zipStream = file.GetInputStream(entry);
					soundEntry.Stream.Position = 0;
					zipStream.CopyTo(soundEntry.Stream);
					soundEntry.Stream.Position = 0;
				}
			}

			// The Theme travels back through e.Result to ThemeLoaded, which runs after DoWork
			// finishes.
			e.Result = theme;
			if (file != null)
			{
				file.IsStreamOwner = true; // Makes close also shut the underlying stream
				file.Close(); // Ensure we release resources
			} 
		}


		private void ThemeLoaded(object sender, RunWorkerCompletedEventArgs e)
		{
			// On failure the method returns before CancelBusy, so the overlay stays up with the
			// error message.
			if (e.Error != null)
			{
				BusyMessage = "\n\nCouldn't open file because:\n" + e.Error.Message;
				return;
			}

			if (e.Result != null)
			{
				// The active group and state are set on the theme before ActiveStateChanged and
				// SimulatorTypeChanged are called, so those calls see the defaults.
				// ActiveStateChanged is only called when at least one waiting state exists.
				CurrentTheme = e.Result as Theme;

				// default to the first event group and the first waiting state
				if (CurrentTheme.EventGroups.Count > 0)
					CurrentTheme.ActiveEventGroup = CurrentTheme.EventGroups[0];

				if (CurrentTheme.WaitingStates.Count > 0)
				{
					CurrentTheme.ActiveWaitingState = CurrentTheme.WaitingStates[0];
					ActiveStateChanged();
				}

				SimulatorTypeChanged();

			}

			CancelBusy();
		}


		public bool CanSaveTheme
		{
			get { return CurrentTheme != null; }
		}

		public void SaveTheme()
		{
            // This runs before the dialog, so it happens even when the user cancels the save.
            CurrentTheme.convertTongueFallbackToStoring();


			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Filter = "SimPad Theme files|*.thm";
			if (dialog.ShowDialog().Value == true)
			{
				BusyMessage = "Saving theme...";
				IsBusy = true;

				BackgroundWorker worker = new BackgroundWorker();
				worker.WorkerReportsProgress = false;
				worker.WorkerSupportsCancellation = false;
				worker.DoWork += SaveThemeToDisk;
				worker.RunWorkerCompleted += ThemeSaved;

				try
				{
					// The file is opened on the UI side. The stream, entry name and theme are
					// packed into an ExpandoObject because RunWorkerAsync takes a single argument.
					var file = dialog.OpenFile();
					dynamic arg = new System.Dynamic.ExpandoObject();
					
					arg.Stream = file;
					arg.FileName = "theme.xml"; // do not change.
					arg.Theme = CurrentTheme;

					worker.RunWorkerAsync(arg);
				}
				catch (Exception error)
				{
					BusyMessage = "\n\nCouldn't save file because:\n" + error.Message;
				}
			}
		}


		private void SaveThemeToDisk(object sender, DoWorkEventArgs e)
		{
			dynamic arg = e.Argument;
			var s = arg.Stream as Stream;
            var fileName = arg.FileName as String;
            var theme = arg.Theme as Theme;

            // Need a zip stream around the actual file
            ZipOutputStream zipStream = new ZipOutputStream(s);
            zipStream.SetLevel(9); // maximum compression.
            
            // Zip64 is switched off so the archive uses plain zip headers. The zip stream is also
            // told not to own the file stream.
            zipStream.UseZip64 = UseZip64.Off;
            
            // Prevents close of our outer stream
            zipStream.IsStreamOwner = false;

            MemoryStream save = new MemoryStream();

            // Wrap file in ZipEntry and push it into the zip stream
            ZipEntry entry = new ZipEntry(ZipEntry.CleanName(fileName));
            entry.DateTime = DateTime.Now;
            // The XML is serialized into memory first so its length is known and can be set as the
            // entry size before PutNextEntry. The buffer is rewound before being copied into the
            // zip.
            ConstructXML(theme).Save(save);
            entry.Size = save.Length;
            zipStream.PutNextEntry(entry);
            save.Position = 0;
            save.CopyTo(zipStream);
            save.Close();
			
			// Each sound goes into its own entry named by its FileName, the same name
			// LoadThemeFromDisk looks up. Its stream is rewound before and after copying so it
			// stays readable in the editor.
			foreach (Sound sound in theme.Sounds)
			{
				ZipEntry soundEntry = new ZipEntry(ZipEntry.CleanName(sound.FileName));
				soundEntry.DateTime = DateTime.Now;


				soundEntry.Size = sound.Stream.Length;
				zipStream.PutNextEntry(soundEntry);
				sound.Stream.Position = 0;
				sound.Stream.CopyTo(zipStream);
				sound.Stream.Position = 0;

			}
            
            // Finish writes the archive directory but leaves the file open, since the zip stream
            // does not own it. The file is handed back through e.Result and closed in ThemeSaved.
            zipStream.Finish();

            e.Result = s;
		}

		private void ThemeSaved(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				BusyMessage = "\n\nCouldn't save file because:\n" + e.Error.Message;
				return;
			}

            // Closes the file stream returned by SaveThemeToDisk; on the error path above, the
            // method returns before reaching this.
            if (e.Result is Stream)
                (e.Result as Stream).Close();

			CancelBusy();
		}


		public void NewTheme()
		{
			// Confirmation is only asked for when a theme is already loaded, and any answer but OK
			// leaves that theme untouched.
			if (CurrentTheme != null)
			{
				MessageBoxResult result = MessageBox.Show("Creating a new theme will clear the current theme\nAre you sure you want to do this?", "Clear theme", MessageBoxButton.OKCancel);
				if (MessageBoxResult.OK != result)
					return;
			}

			CurrentTheme = new Theme();
			// Random.Next's upper bound is exclusive, so the suffix runs from 100 to 998. A draw
			// of 417 gives "Theme name417".
			int number = new Random().Next(100, 999);
			CurrentTheme.Name = "Theme name" + number.ToString();
			CurrentTheme.FavoriteEvents.Name = "Favorite name";
			// CanAddState is cleared before AddState is called, and ActiveStateChanged follows
			// both.
			CanAddState = false;
			AddState();
			ActiveStateChanged();
		}
		
		
		/// <summary>
		/// Enables editing of a state.
		/// </summary>
		public bool CanEditState
		{
			get { return _canEditState; }
			set
			{
				_canEditState = value;
				NotifyOfPropertyChange(() => CanEditState);
			}
		}
	}
}
