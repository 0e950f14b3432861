/*
 * Supplies BrowseFiles' list view with one row per folder entry, each showing an icon and a name.
 * FileListAdapter holds the listed entries, with the parent folder inserted at position 0 and
 * drawn as "..". FileListRowViewHolder caches each row's text and image views in the row's Tag, so
 * recycled rows skip the FindViewById lookups. AddDirectoryContents takes over the caller's list
 * by reference rather than copying it.
 */
using System;
using Android.App;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.IO;
using CashAndTheCity;
using Android.Content;
using CashFlowPlanner.Model;
using CashAndTheCity.Activities;

namespace CashAndTheCity.Activities
{
	/// <summary>
	/// Derives from Java.Lang.Object because View.Tag only holds Java objects.
	/// </summary>
	public class FileListRowViewHolder : Java.Lang.Object
	{
		public ImageView ImageView { get; private set; }
		public TextView TextView { get; private set; }

		public FileListRowViewHolder(TextView textView, ImageView imageView)
		{
			TextView = textView;
			ImageView = imageView;
		}

		public void Update(String fileName, int fileImageResourceId)
		{
			TextView.Text = fileName;
			ImageView.SetImageResource(fileImageResourceId);
		}

	}
}

namespace CashAndTheCity.Adapters
{	
	public class FileListAdapter : BaseAdapter<FileSystemInfo>
	{
		protected IList<FileSystemInfo> _dirContents;
		/// <summary>
		/// Kept by reference so GetView can single out the ".." row. It is null when the listed
		/// folder is a root.
		/// </summary>
		protected FileSystemInfo _parentDir;
		protected Activity _context = null;
		
		public FileListAdapter(Activity context, FileSystemInfo[] files) {
			_context = context;
			// The initial list is the caller's array, which throws on Insert and on a generic
			// Clear. AddDirectoryContents must replace it before AddParentDirectory is called.
			_dirContents = files;
		}
		public void AddParentDirectory(FileSystemInfo parentDir) {
			// Inserts into the list passed to AddDirectoryContents, which is BrowseFiles' own
			// list.
			_dirContents.Insert(0, parentDir);
			_parentDir = parentDir; 
		} 
		
		public void AddDirectoryContents(IList<FileSystemInfo> dirContents) {
			this._dirContents = dirContents; 
		}
		
		public void Clear() { 
			// Skipping an empty list keeps Clear from reaching the starting empty array, where it
			// would throw.
			if (_dirContents.Count > 0)
				_dirContents.Clear();
		}
		
		
		public override FileSystemInfo this[int position]
		{
			get
			{ 
				return _dirContents[position];
			}
		}

		public override long GetItemId(int position)
		{
			return position;
		}
		
		public override int Count { get { return _dirContents.Count; } } 
		

		
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			FileSystemInfo fileSystemInfo = this[position];

			FileListRowViewHolder viewHolder;
			View view;
			if (convertView == null) {
				
				view = _context.LayoutInflater.Inflate(Resource.Layout.FileListRow, parent, false);
				viewHolder = new FileListRowViewHolder(
					view.FindViewById<TextView>(Resource.Id.fileName),
					view.FindViewById<ImageView>(Resource.Id.fileIcon));
				view.Tag = viewHolder;
			} else {
				view = convertView;
				viewHolder = (FileListRowViewHolder) view.Tag;
			}
			
			// This is a reference comparison. At a root both sides are null, so the null entry at
			// position 0 still shows as "..".
			if (fileSystemInfo == this._parentDir)
				viewHolder.Update("..", Resource.Drawable.folder);
			else {
				Int32 resId;
				// Extension includes the leading dot and is compared case-sensitively with
				// SaverReader.AppDocExtension. Anything that is neither a folder nor an app
				// document gets the generic icon.
				if (fileSystemInfo is DirectoryInfo)
					resId = Resource.Drawable.folder;
				else
				if (fileSystemInfo.Extension == SaverReader.AppDocExtension)
					resId = Resource.Drawable.appdoc;
				else
					resId = Resource.Drawable.docfile;
				
				// Ordinary names get a leading space; the ".." row has none.
				viewHolder.Update(" " + fileSystemInfo.Name, resId);
			}

			return view;
		}
	}
}
