using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections;
using System.Windows;
using BaseTypes;
using ProgDvbNet;
using Providers;

namespace ZenveMex.UserControls
	{
	/// <summary>
	/// Interaction logic for ChannelsPreviewControl.xaml
	/// </summary>
	public partial class ChannelsPreviewControl : UserControl
		{
		/// <summary>
		/// Captioned list of preview items. The XAML binds to these properties through
		/// RelativeSource on the enclosing UserControl.
		/// </summary>
		public ChannelsPreviewControl()
			{
			InitializeComponent();
			}

		public static readonly DependencyProperty CaptionProperty =
			DependencyProperty.Register(
				// Имя свойства однозначно определяет его. чтоб потом достать.
				"Caption",
				// Тип свойства
				typeof(string),
				// Тип, в котором регистрируется свойства
				typeof(ChannelsPreviewControl),
				// Тут можно определить метаданные для свойства - значение по умолчанию, и функции обратного вызова при изменении свойства
				new UIPropertyMetadata("")
				);

		// Используем CLR, чтоб получить доступ к свойству из кода.
		public string Caption
			{
			get { return (string)this.GetValue(CaptionProperty); }
			set { this.SetValue(CaptionProperty, value); }
			}
		public static readonly DependencyProperty ItemsSourceProperty =
			DependencyProperty.Register(
				// Имя свойства однозначно определяет его. чтоб потом достать.
				"ItemsSource",
				// Тип свойства
				typeof(IEnumerable),
				// Тип, в котором регистрируется свойства
				typeof(ChannelsPreviewControl),
				// Тут можно определить метаданные для свойства - значение по умолчанию, и функции обратного вызова при изменении свойства
				new UIPropertyMetadata(null)
				);
		// Используем CLR, чтоб получить доступ к свойству из кода.
		public IEnumerable ItemsSource
			{
			get { return (IEnumerable)this.GetValue(ItemsSourceProperty); }
			set { this.SetValue(ItemsSourceProperty, value); }
			}
		}

	/// <summary>
	/// Mouse arguments that also carry the channel node pressed at mouse-down.
	/// </summary>
	public class ChannelNodeMouseClickEventArgs : MouseButtonEventArgs
		{
		public ChannelNodeMouseClickEventArgs( ViewModels.ChannelNodeViewModel node,
			MouseDevice device,
			int timestamp,
			MouseButton button ) : base( device, timestamp, button )
		{
		Node = node;
		}

		public ViewModels.ChannelNodeViewModel Node
			{
			get;
			private set;
			}
		}

	}

namespace ZenveMex.UserControls
{
	/// <summary>
	/// TreeView that passes clicks and selection changes to bound commands instead of handlers.
	/// </summary>
	public class ChannelsTreeView : System.Windows.Controls.TreeView
		{
		/// <summary>
		/// Command to execute when the MouseClickEvent occur
		/// </summary>
		public System.Windows.Input.ICommand NodeMouseClickCommand
			{
			get { return ( System.Windows.Input.ICommand )GetValue( NodeMouseClickCommandProperty ); }
			set { SetValue( NodeMouseClickCommandProperty, value ); }
			}

		public static readonly System.Windows.DependencyProperty NodeMouseClickCommandProperty =
			System.Windows.DependencyProperty.Register(
				"NodeMouseClickCommand",
				typeof( System.Windows.Input.ICommand ),
				typeof( ChannelsTreeView ),
				new System.Windows.UIPropertyMetadata( ) );

		public System.Windows.Input.ICommand SelectedItemChangedCommand // Команда вызываемая  при изменении выбранного элемента
			{
			get { return ( System.Windows.Input.ICommand )GetValue( SelectedItemChangedCommandProperty ); }
			set { SetValue( SelectedItemChangedCommandProperty, value ); }
			}

		public static readonly System.Windows.DependencyProperty SelectedItemChangedCommandProperty =
			System.Windows.DependencyProperty.Register(
				"SelectedItemChangedCommand",
				typeof( System.Windows.Input.ICommand ),
				typeof( ChannelsTreeView ),
				new System.Windows.UIPropertyMetadata( ) );


		public System.Windows.Input.ICommand OpenCurrentChannelCommand // Команда вызываемая Enter по элементу
			{
			get { return ( System.Windows.Input.ICommand )GetValue( OpenCurrentChannelCommandProperty ); }
			set { SetValue( OpenCurrentChannelCommandProperty, value ); }
			}

		public static readonly System.Windows.DependencyProperty OpenCurrentChannelCommandProperty =
			System.Windows.DependencyProperty.Register(
				"OpenCurrentChannelCommand",
				typeof( System.Windows.Input.ICommand ),
				typeof( ChannelsTreeView ),
				new System.Windows.UIPropertyMetadata( ) );



		public object CurrentItem
			{
			get { return GetValue( CurrentItemProperty ); }
			set { SetValue( CurrentItemProperty, value ); }
			}

		public static readonly System.Windows.DependencyProperty CurrentItemProperty =
			System.Windows.DependencyProperty.Register(
				"CurrentItem",
				typeof( object ),
				typeof( ChannelsTreeView ),
				new System.Windows.UIPropertyMetadata( ) );

		/// <summary>
		/// Raises a MouseClick event
		/// </summary>
		/// <param name="e">The event arguments.</param>
		protected void OnNodeMouseClick( ChannelNodeMouseClickEventArgs e )
			{
			// Commands are optional, so a null command makes the click a no-op.
			if( NodeMouseClickCommand == null )
				return;

			if( NodeMouseClickCommand.CanExecute( e ) )
				NodeMouseClickCommand.Execute( e );
			}

		/// <summary>
		/// When a command is bound, base handling is skipped and the SelectedItemChanged routed
		/// event is not raised.
		/// </summary>
		protected override void OnSelectedItemChanged(System.Windows.RoutedPropertyChangedEventArgs<object> e)
			{
			if( SelectedItemChangedCommand != null )
				{
				// Execute is called without checking CanExecute first, unlike OnNodeMouseClick.
				SelectedItemChangedCommand.Execute( e );
				return;
				}

			base.OnSelectedItemChanged(e);
			}

		/// <summary>
		/// Node under the pointer at the last mouse-down, cleared on mouse-up. A click is reported
		/// on mouse-up, even when the button is released over another node.
		/// </summary>
		ViewModels.ChannelNodeViewModel _mouseDownNode = null;

		protected override void OnPreviewMouseDown(System.Windows.Input.MouseButtonEventArgs e)
			{
			var treeViewItem = FindAncestor<System.Windows.Controls.TreeViewItem>(e.OriginalSource as System.Windows.DependencyObject);
			// The direct cast throws if the item's DataContext is not a ChannelNodeViewModel.
			_mouseDownNode = treeViewItem != null ? (ViewModels.ChannelNodeViewModel)treeViewItem.DataContext : null;

			base.OnPreviewMouseDown(e);
		}

		protected override void OnPreviewMouseUp(System.Windows.Input.MouseButtonEventArgs e)
			{
			// Only left and right buttons count as clicks. The middle and extra buttons are passed
			// on without a command.
			if( e.ChangedButton == System.Windows.Input.MouseButton.Left || e.ChangedButton == System.Windows.Input.MouseButton.Right )
				if( _mouseDownNode != null )
					OnNodeMouseClick( new ChannelNodeMouseClickEventArgs( _mouseDownNode, e.MouseDevice, e.Timestamp, e.ChangedButton ) );
			_mouseDownNode = null;

			base.OnPreviewMouseUp(e);
			}

		/// <summary>
		/// Возбуждает событие открытия текущего канала 
		/// </summary>
		protected void OnOpenCurrentChannel()
			{
			if( OpenCurrentChannelCommand == null )
				return;

			OpenCurrentChannelCommand.Execute( null );
			}

		/// <summary>
		/// Walks the logical parent for content elements and the visual parent otherwise. Content
		/// elements such as a Run have no visual parent.
		/// </summary>
		private static  T FindAncestor< T >(System.Windows.DependencyObject current) where T : System.Windows.DependencyObject
			{
			if (current == null)
				return null;

			do
				{
				var ancestor = current as T;
				if (ancestor != null)
					return ancestor;

				var contentElement = current as System.Windows.FrameworkContentElement;
				current = contentElement != null ? contentElement.Parent : System.Windows.Media.VisualTreeHelper.GetParent(current);
				}
			while (current != null);

			return null;
			}
		}
	}

namespace ZenveMex.UserControls
{
	/**
	* Контрол, который отображает иконку типа канала.
	* Для дополнительной обработки создаётся новый специальный контрол
	*/
	[TemplatePart(Name = "PART_Icon", Type = typeof(Path))]//элемент шаблона
	public class ChannelTypeControl : Control
		{
		/// <summary>
		/// Needs a default style keyed on this type; otherwise there is no template and PART_Icon
		/// is never found.
		/// </summary>
		public ChannelTypeControl()
			{
			this.DefaultStyleKey = typeof(ChannelTypeControl);
			}

		//Название и тип элемента шаблона.
		private Path _partIcon;

		/// <summary>
		/// Этот метод, как вы понимаете, вызывается при применении шаблона к контролу.
		/// На этом этапе есть гарантия, что все необходимые контролы шаблона уже созданы.
		/// </summary>
		public override void OnApplyTemplate()
			{
			base.OnApplyTemplate();
			//Теперь ищем внутри визуального дерева нужный нам элемент
			//и получаем на него ссылку.
			this._partIcon = (Path)Template.FindName("PART_Icon", this);
			}


		/// <summary>
		/// Задает выделен ли канал.
		/// </summary>
		public bool IsSelected
			{
			get
					{
					return (bool)this.GetValue(IsSelectedProperty);
					}
			set
					{
					this.SetValue(IsSelectedProperty, value);
					}
			}

		public static readonly DependencyProperty IsSelectedProperty =
			DependencyProperty.Register(
				// Имя свойства однозначно определяет его. чтоб потом достать.
				"IsSelected",
				// Тип свойства
				typeof(bool),
				// Тип, в котором регистрируется свойства
				typeof(ChannelTypeControl),
				// Тут можно определить метаданные для свойства - значение по умолчанию, и функции обратного вызова при изменении свойства
				new UIPropertyMetadata(false)
				);

		/// <summary>
		/// Задает тип канала.
		/// </summary>
		public EChannelType ChannelType
			{
			get
					{
					return (EChannelType)this.GetValue(ChannelTypeProperty);
					}
			set
					{
					this.SetValue(ChannelTypeProperty, value);
					}
			}

		/// <summary>
		/// Defaults to TV, so a control with no binding shows the TV icon.
		/// </summary>
		public static readonly DependencyProperty ChannelTypeProperty =
			DependencyProperty.Register(
				"ChannelType",
				typeof(EChannelType),
				typeof(ChannelTypeControl),
				new UIPropertyMetadata(EChannelType.TV)
				);

		}
}

namespace ZenveMex.UserControls
	{
	/// <summary>
	/// List box item that handles remote-control arrows the standard way; subclasses override
	/// OnRCCommand(EKeys).
	/// </summary>
	public class RCListBoxItem : System.Windows.Controls.ListBoxItem
		{
		public RCListBoxItem()
			: base()
			{
			Misc.RemoteControl.AddRCCommandHandler( this, OnRCCommand );
			}

		protected virtual bool OnRCCommand( ProgDvbNet.COSDManager.EKeys command )
			{
			return Misc.StdRcCommandHandlers.HandleArrows( this, command );
			}

		void OnRCCommand( object sender, Misc.RCCommandRoutedEventArgs e )
			{
			// The event is only marked handled when the key-level handler returns true, so
			// unhandled keys keep routing.
			e.Handled = OnRCCommand( e.Key );
			}
		}

	public class CheckListBoxItem : RCListBoxItem
		{
		/// <summary>
		/// CENTER toggles the check mark and always counts as handled; every other key falls back
		/// to arrow handling.
		/// </summary>
		protected override bool OnRCCommand(ProgDvbNet.COSDManager.EKeys command)
			{
			if (command == ProgDvbNet.COSDManager.EKeys.BUTTON_CENTER)
				IsChecked = !IsChecked;
			else
				return base.OnRCCommand(command);

			return true;
			}

		public bool IsChecked
			{
			get { return (bool)GetValue(IsCheckedProperty); }
			set { SetValue(IsCheckedProperty, value); }
			}

		public static readonly System.Windows.DependencyProperty IsCheckedProperty =
			System.Windows.DependencyProperty.Register(
				"IsChecked",
				typeof(bool),
				typeof(CheckListBoxItem),
				new System.Windows.UIPropertyMetadata( false )
				);
		}



	public class RCListBox : System.Windows.Controls.ListBox
		{
		public RCListBox()
			: base()
			{
			Misc.RemoteControl.AddRCCommandHandler( this, OnRCCommand );
			}

		/// <summary>
		/// Static handler: the control comes from sender rather than from this.
		/// </summary>
		private static void OnRCCommand( object sender, Misc.RCCommandRoutedEventArgs e )
			{
			e.Handled = Misc.StdRcCommandHandlers.HandleArrows( sender, e.Key );
			}
		}
	}
