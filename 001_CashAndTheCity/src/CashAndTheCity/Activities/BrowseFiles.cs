/*
 * Lets the user walk the device's folders and pick or type a file name, then hands the chosen full
 * path back to the calling activity as the "FilePath" result extra. OnCreate reads the starting
 * folder from saved state or from the intent, OnResume lists it through FileListAdapter, and list
 * taps either fill the name box (files) or list another folder (folders, including the ".." row).
 * _directory tracks the last folder listed successfully; okClick joins it with the typed name, and
 * OnSaveInstanceState keeps it across recreation.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using CashAndTheCity.Adapters;
using CashFlowPlanner.Model;

namespace CashAndTheCity.Activities
{
	[Activity (Label = "BrowseFiles")]
	public class BrowseFiles : Activity
	{
		/// <summary>
		/// Folder that OnResume lists. Tapping folders in the list never changes it, so after a
		/// pause and resume the list starts again from this folder.
		/// </summary>
		private string DefaultInitialDirectory = null; 
		private DirectoryInfo _directory;
		private FileListAdapter _adapter;
		protected EditText fileNameTextEdit = null;
		protected Button saveButton = null;
		private ListView fileListView;
		
		private string m_searchFileExt;
		
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			
			SetContentView (Resource.Layout.BrowseFiles);
			
			fileListView = FindViewById<ListView>(Resource.Id.fileListView); 
			fileListView.ItemClick += OnListItemClick;
			fileNameTextEdit = FindViewById<EditText> (Resource.Id.fileNameText);
			saveButton = FindViewById<Button>(Resource.Id.fileNameSaveButton); 						
			saveButton.Click += okClick;

			// On recreation the "Dir" value written by OnSaveInstanceState is used, and the intent
			// extras below are not read.
			if (bundle != null) {
				DefaultInitialDirectory = bundle.GetString ("Dir");
			}
			
			if ( DefaultInitialDirectory == null) {
				if (Intent.GetStringExtra ("Mode") == "save")
					saveButton.Text = "Save";
				else
					saveButton.Text = "Open";
				
				m_searchFileExt = Intent.GetStringExtra ("ext");
				if (m_searchFileExt == "")
					m_searchFileExt = null;
				
				String filePath = Intent.GetStringExtra ("FilePath");
				if (filePath == null || filePath == "") { // when file doesn't exist yet 
					// Climbs three ParentFile levels above the app-specific external files folder
					// returned by GetExternalFilesDir(null).
					DefaultInitialDirectory = this.GetExternalFilesDir (null).ParentFile.ParentFile.ParentFile.Path;
				} else {
					DefaultInitialDirectory = Path.GetDirectoryName (filePath);					
					fileNameTextEdit.Text = Path.GetFileName (filePath);					
				}
			}	
			// Replaced by each folder listed; kept when even the first listing fails.
			_directory = new DirectoryInfo (DefaultInitialDirectory);
		}

		protected void okClick(object sender, EventArgs e) {
			Intent data = new Intent();
			// The name is appended after a "/", so an empty name box yields the folder path ending
			// in a slash.
			data.PutExtra("FilePath", _directory.FullName + "/" + fileNameTextEdit.Text);
			SetResult (Result.Ok, data);			
			Finish();
		}
		
		protected override void OnSaveInstanceState(Bundle outState) { 
			outState.PutString("Dir", _directory.FullName); //here we save curr directory
			base.OnSaveInstanceState(outState); } 
		
		protected override void OnResume ()
		{
			base.OnResume ();
			
			// The adapter starts over an empty array. RefreshFilesList then swaps in a real list
			// before anything is inserted.
			_adapter = new FileListAdapter(this, new FileSystemInfo[0]);
			fileListView.Adapter = _adapter;
			
			RefreshFilesList(DefaultInitialDirectory);
		}

		//обходит директорию и ф-ии, которые отображают ее содержимое в ListView :
		public void RefreshFilesList(string directory) {
			IList<FileSystemInfo> dirContents = new List<FileSystemInfo>();
			
			DirectoryInfo dir = new DirectoryInfo(directory);
			// If listing fails, for example without read access, the toast shows the exception.
			// The method returns before _directory, the adapter or the title change, so the
			// previous listing stays.
			try {
				FileSystemInfo[] fileSystemInfos = dir.GetFileSystemInfos();
				foreach (FileSystemInfo fileSystemInfo in fileSystemInfos)
					dirContents.Add(fileSystemInfo);					
			} catch (Exception e) {
				Toast.MakeText(this, "Problem retrieving contents of " + directory + ":\n" + e, ToastLength.Long).Show();
				return;
			}
			_directory = dir;
			
			// The order matters here. Clear skips the empty starting array, and
			// AddDirectoryContents swaps in the growable List. Only after that can
			// AddParentDirectory insert at index 0, since inserting into the array would throw.
			_adapter.Clear();
			_adapter.AddDirectoryContents(dirContents);
			// dir.Parent is null at a root, so position 0 then holds null, and OnListItemClick
			// ignores taps on that row.
			_adapter.AddParentDirectory(dir.Parent);
			fileListView.RefreshDrawableState();
			
			Title = dir.FullName;
		} 
		
		public void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e) {			
			// Position 0 is the ".." entry, so tapping it takes the else branch and lists the
			// parent folder.
			FileSystemInfo fileSystemInfo = _adapter[e. Position];
			if (fileSystemInfo == null)
				return;
			
			if (fileSystemInfo is FileInfo)
			{
				fileNameTextEdit.Text = fileSystemInfo.Name;
			}
			else
			{
				RefreshFilesList(fileSystemInfo.FullName);
				// RefreshFilesList only replaces the adapter's data, so the list view is told here
				// to redraw.
				_adapter.NotifyDataSetChanged();
			}
		}
		
	}
}
