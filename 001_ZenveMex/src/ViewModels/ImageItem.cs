/*
 * Provides one image at three decode sizes for binding. The sizes are a 150-pixel-wide thumbnail
 * kept per item, a 400-pixel-wide version held in a shared static cache of capacity 20, and a
 * full-size version in a shared cache of capacity 5. Every image is frozen after loading, and
 * decoding the full size also fills Resolution and DPI.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ZenveMex.Common;

namespace ZenveMex.ViewModels
{
	class ImageItem : BaseViewModel
	{
		#region Fields

		private static readonly ImageCacheCollection<ImageItem> mediumCache = new ImageCacheCollection<ImageItem>(20);
		private static readonly ImageCacheCollection<ImageItem> largeCache = new ImageCacheCollection<ImageItem>(5);

		private ImageSource smallSource;

		#endregion

		#region Properties
		public Uri Path { get; set; }

		public ImageSource SmallSource
		{
			get
			{
				if (smallSource == null)
				{
					BitmapImage image = new BitmapImage();
					image.BeginInit();
					image.DecodePixelWidth = 150;
					// OnLoad reads the whole image into memory at EndInit, so the source stream is
					// not needed afterwards.
					image.CacheOption = BitmapCacheOption.OnLoad;
					image.UriSource = this.Path;
					image.EndInit();
					// Frozen images are read-only and can be used from threads other than the one
					// that created them.
					image.Freeze();
					smallSource = image;
				}
				return smallSource;
			}
		}


		public ImageSource MediumSource
		{
			get
			{
				// A null from the cache means this item has no medium image there yet, so it is
				// decoded and added.
				ImageSource imageSource = mediumCache[this];
				if (imageSource != null)
					return imageSource;

				BitmapImage image = new BitmapImage();
				image.BeginInit();
				image.DecodePixelWidth = 400;
				image.CacheOption = BitmapCacheOption.OnLoad;
				image.UriSource = this.Path;
				image.EndInit();
				image.Freeze();

				mediumCache.Add(this, image);

				return image;
			}
		}

		public ImageSource LargeSource
		{
			get
			{
				ImageSource imageSource = largeCache[this];
				if (imageSource != null)
					return imageSource;

				BitmapImage image = new BitmapImage();
				image.BeginInit();
				image.CacheOption = BitmapCacheOption.OnLoad;
				image.UriSource = this.Path;
				image.EndInit();
				image.Freeze();

				// Height and width are swapped in the format so the text reads width by height,
				// e.g. 1920 x 1080 pixels. Resolution and DPI are set only when the image is
				// decoded, not on a cache hit.
				this.Resolution = String.Format("{1} x {0} pixels", image.PixelHeight, image.PixelWidth);
				this.DPI = String.Format("{0} x {1}", image.DpiX, image.DpiY);

				largeCache.Add(this, image);

				return image;
			}
		}

		private bool isSelected;
		public bool IsSelected
		{
			get
			{
				return isSelected;
			}
			set
			{
				if (isSelected != value)
				{
					isSelected = value;
					OnPropertyChanged("IsSelected");
				}
			}
		}

		public String Size { get; set; }
		public String Resolution { get; set; }
		public String Type { get; set; }

		public DateTime Date { get; set; }

		public string DPI { get; set; }
		#endregion
	}
}
