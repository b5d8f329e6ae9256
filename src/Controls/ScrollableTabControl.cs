using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace TalnoNor.Controls
{
	/// <summary>
	/// Class <c>ScrollableTab</c> расширяет класс TabControl для добавления функциональности промотки
	/// </summary>
	public class ScrollableTabControl : TabControl
	{
		/// <summary>
		/// Pixel step for scrolling; no method in this class reads it, and the arrow buttons scroll
		/// by whole tab widths instead.
		/// </summary>
		private const int ScrollStep = 25;

		private RepeatButton tabLeftButton;
		private RepeatButton tabRightButton;
		private Button tabAddItemButton;

		private ScrollViewer tabScrollViewer;

		private Panel tabPanelTop;

		private TabItem tabItemAdd;
		private TabItem tabItemNet;

		private Grid BorderForTabItems;

		private bool isAddItemEnabled;

		public static readonly DependencyProperty AddItemCommandProperty =
		DependencyProperty.Register("AddItemCommand", typeof(ICommand), typeof(ScrollableTabControl));

		static ScrollableTabControl()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ScrollableTabControl), new FrameworkPropertyMetadata(typeof(ScrollableTabControl)));
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			tabLeftButton = GetTemplateChild("TabLeftButtonTop") as RepeatButton;
			tabItemAdd = GetTemplateChild("TabItemAdd") as TabItem;
			tabItemNet = GetTemplateChild("TabItemNet") as TabItem;

			tabRightButton = GetTemplateChild("TabRightButtonTop") as RepeatButton;
			tabScrollViewer = GetTemplateChild("TabScrollViewerTop") as ScrollViewer;
			tabPanelTop = GetTemplateChild("HeaderPanel") as Panel;
			tabAddItemButton = GetTemplateChild("TabAddItemButton") as Button;

			BorderForTabItems = GetTemplateChild("BorderForTabItem") as Grid;

			if (tabLeftButton != null)
			{
				tabLeftButton.Click += tabLeftButton_Click;
			}

			if (tabRightButton != null)
			{
				tabRightButton.Click += tabRightButton_Click;
			}

			if (tabAddItemButton != null)
			{
				tabAddItemButton.Click += tabAddItemButton_Click;
				tabAddItemButton.Visibility = isAddItemEnabled ? Visibility.Visible : Visibility.Collapsed;
			}

			if (tabItemNet != null)
			{
				tabItemNet.PreviewMouseLeftButtonDown += TabItemAdd_PreviewMouseLeftButtonDown;
			}

			// Containers only exist once the header panel is laid out, so the mirror bindings and
			// first button update wait for the scroll viewer's Loaded event. Throws here if the
			// template lacks TabScrollViewerTop.
			tabScrollViewer.Loaded += (s, e) =>
			{
				if (tabItemAdd != null)
				{
					// Template tab TabItemAdd mirrors the item container named TabItemAddClient.
					// The binding is one-way from that container, so selecting the container
					// selects the template tab. If no container has that name, no binding is set.
					var tiAdd = Items.Cast<Object>().Select(item => ItemContainerGenerator.ContainerFromItem(item) as TabItem)
					.ToList()
					.Where(ti => ti != null)
					.Where(item => item.Name.Equals("TabItemAddClient"))
					.FirstOrDefault();

					if (tiAdd != null)
					{
						Binding binding = new Binding("IsSelected") { Source = tiAdd };

						tabItemAdd.SetBinding(TabItem.IsSelectedProperty, binding);
					}
				}

				if (tabItemNet != null)
				{
					var tiNet = Items.Cast<Object>().Select(item => ItemContainerGenerator.ContainerFromItem(item) as TabItem)
						.ToList()
						.Where(ti => ti != null)
						.Where(item => item.Name.Equals("TabItem_NET"))
						.FirstOrDefault();

					if (tiNet != null)
					{
						Binding binding = new Binding("IsSelected") { Source = tiNet };
					
						tabItemNet.SetBinding(TabItem.IsSelectedProperty, binding);
					}
				}

				UpdateScrollButtonsAvailability();
			};
			// Re-evaluated on every scroll so the arrows hide at either end of the strip.
			tabScrollViewer.ScrollChanged += (s, e) =>
			{
				UpdateScrollButtonsAvailability();
			};
			// Keeps the newly selected tab in view, including after selection changes made in
			// code. Removed first, so a template applied again does not add it twice.
			this.SelectionChanged -= ScrollableTabControl_SelectionChanged;
			this.SelectionChanged += ScrollableTabControl_SelectionChanged;
		}

		/// <summary>
		/// Обрабатывает текущую вкладку вложком Клиенты, для упращения
		/// процесса закрытия и перетаскивания окна приложения
		/// </summary>
		private void TabItemAdd_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Marking the press handled stops TabControl's own selection on mouse down; selection
			// is decided below once it is known whether the window moved.
			e.Handled = true; // Помечаем событие, как обработанное

			var tabItem = sender as TabItem; // Определяем вкладку, на которой произошло событие
			if (tabItem != null)
			{
				var currentScrollPosition = tabScrollViewer.HorizontalOffset;// Сохраняем текущую позицию полосы прокрутки
				var currentWindowLeftPositionBeforeDragMove = App.Current.MainWindow.Left; // Сохраняем текущую позицию левого края основоного окна приложения
				var currentWindowTopPositionBeforeDragMove = App.Current.MainWindow.Top; // Сохраняем текущую позицию верхнего края основоного окна приложения

				if (e.LeftButton == MouseButtonState.Pressed)
				{
					// DragMove blocks until the button is released, so the position checks below
					// run after the drag has ended.
					App.Current.MainWindow.DragMove(); // Перетаскиваем окно без изменения состояния полосы прокрутки
				}

				// Устанавливаем состояние вкладки, как "Выбрана",
				// Если не произошло перетаскивание окна
				if (currentWindowLeftPositionBeforeDragMove == App.Current.MainWindow.Left
					&& currentWindowTopPositionBeforeDragMove == App.Current.MainWindow.Top)
				{
					tabItem.IsSelected = true;
				}

				// Restores the offset saved before the drag, so the tab strip keeps its scroll
				// position.
				tabScrollViewer.ScrollToHorizontalOffset(currentScrollPosition); // Возвращае состояние полосы проктутки
			}
		}

		/// <summary>
		/// Class <c>FindChild</c> ищет внутренние дочернии элементы TabControl
		/// </summary>
		/// <param name="parent">Родительский элемент (напр.: параметр, передаваемый в метод OnApplyTemplate)</param>
		/// <param name="childName">Имя дочернего элемента</param>
		public static T FindChild<T>(DependencyObject parent, string childName)
		where T : DependencyObject
		{
			if (parent == null) return null;

			T foundChild = null;

			int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < childrenCount; i++)
			{
				var child = VisualTreeHelper.GetChild(parent, i);
				// Elements of the wrong type are searched depth-first. A matching element whose
				// name differs is not searched below, so a T nested inside another T is never
				// found.
				if (child as T == null)
				{
					foundChild = FindChild<T>(child, childName);
					if (foundChild != null)
						break;
				}
				else if (!string.IsNullOrEmpty(childName))
				{
					var frameworkElement = child as FrameworkElement;
					if (frameworkElement != null && frameworkElement.Name == childName)
					{
						foundChild = (T)child;
						break;
					}
				}
				else
				{
					// Если имя не передано ищем первый дочерний элемент полученного типа
					foundChild = (T)child;
					break;
				}
			}
			return foundChild;
		}

		#region Dependency_Propertyes

		/// <summary>
		/// Class <c> IsAddItemEnabled </c> включает\выключает отображение кнопки добавления вкладки
		/// </summary>
		public bool IsAddItemEnabled
		{
			get { return isAddItemEnabled; }
			set
			{
				isAddItemEnabled = value;
				if (tabAddItemButton != null)
				{
					tabAddItemButton.Visibility = isAddItemEnabled ? Visibility.Visible : Visibility.Collapsed;
				}
			}
		}

		/// <summary>
		/// Class <c>AddItemCommand</c> добавляет свойство команды события нажатия второй встроенной кнопки в TabItem
		/// </summary>
		public ICommand AddItemCommand
		{
			get { return (ICommand)GetValue(AddItemCommandProperty); }
			set { SetValue(AddItemCommandProperty, value); }
		}
		public static readonly DependencyProperty TabLeftButtonTopStyleProperty =
		DependencyProperty.Register("TabLeftButtonTopStyle", typeof(Style), typeof(ScrollableTabControl));

		private void tabAddItemButton_Click(object sender, RoutedEventArgs e)
		{
			if (AddItemCommand != null && AddItemCommand.CanExecute(null))
			{
				AddItemCommand.Execute(null);
			}
		}

		[System.ComponentModel.Category("ScrollButton")]
		[System.ComponentModel.Description("Установить или получить стиль для левой кнопки скрола")]
		public Style TabLeftButtonTopStyle
		{
			get { return (Style)GetValue(TabLeftButtonTopStyleProperty); }
			set { SetValue(TabLeftButtonTopStyleProperty, value); }
		}
		public static readonly DependencyProperty TabRightButtonTopStyleProperty =
		DependencyProperty.Register("TabRightButtonTopStyle", typeof(Style), typeof(ScrollableTabControl));

		[System.ComponentModel.Category("ScrollButton")]
		[System.ComponentModel.Description("Установить или получить стиль для правой кнопки скрола")]
		public Style TabRightButtonTopStyle
		{
			get { return (Style)GetValue(TabRightButtonTopStyleProperty); }
			set { SetValue(TabRightButtonTopStyleProperty, value); }
		}

		#endregion

		#region EventHandler

		private void tabRightButton_Click(object sender, RoutedEventArgs e)
		{
			if (tabScrollViewer != null && tabPanelTop != null)
			{
				// Aims 1 pixel past the right edge of the viewport, plus the panel's left margin,
				// and never past the extent. GetItemByOffset then returns the first tab that is
				// only partly visible or hidden, and that tab is scrolled into view.
				var requestOffset = Math.Min(tabScrollViewer.HorizontalOffset + tabScrollViewer.ViewportWidth + tabPanelTop.Margin.Left + 1, tabScrollViewer.ExtentWidth);
				var item = GetItemByOffset(requestOffset);
				ScrollToItem(item);
			}
		}
		private void tabLeftButton_Click(object sender, RoutedEventArgs e)
		{
			if (tabScrollViewer != null)
			{
				// Aims at the left margin before the current offset, clamped at 0, so the tab cut
				// off on the left is brought into view.
				var requestOffset = Math.Max(tabScrollViewer.HorizontalOffset - tabPanelTop.Margin.Left, 0);
				var item = GetItemByOffset(requestOffset);
				ScrollToItem(item);
			}
		}
		private void ScrollableTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ScrollToSelectedItem();
		}

		#endregion

		#region TabItemMethods

		/// <summary>
		/// Обновляет состояние кнопки скрола
		/// </summary>
		private void UpdateScrollButtonsAvailability(double? horizontalOffset = null)
		{
			if (tabScrollViewer == null)
				return;

			var offset = horizontalOffset ?? tabScrollViewer.HorizontalOffset;
			offset = Math.Max(offset, 0);

			double maximum = tabScrollViewer.ScrollableWidth;
			maximum = Math.Max(maximum, 0);

			if (tabLeftButton != null)
			{
				// Overwritten by the next assignment. Only offset > 0 decides visibility, and that
				// is also false when nothing can scroll.
				tabLeftButton.Visibility = maximum == 0 ?
					Visibility.Collapsed : Visibility.Visible;
				tabLeftButton.Visibility = offset > 0 ?
					Visibility.Visible : Visibility.Collapsed;
			}
			if (tabRightButton != null)
			{
				tabRightButton.Visibility = maximum == 0 ?
					Visibility.Collapsed : Visibility.Visible;
				// offset < maximum is false when maximum is 0, so the right button hides when the
				// tabs fit.
				tabRightButton.Visibility = offset < maximum ?
					Visibility.Visible : Visibility.Collapsed;
			}
		}

		private void ScrollToSelectedItem()
		{
			var item = this.SelectedItem;
			var tabItem = ItemContainerGenerator.ContainerFromItem(item) as TabItem;
			if (tabItem == null || tabScrollViewer == null)
				return;

			// A container that is not yet measured has no width to scroll by, so scrolling is
			// retried once it has loaded. The Loaded handler removes itself when it runs.
			if (tabItem.ActualWidth == 0 && !tabItem.IsLoaded)
			{
				RoutedEventHandler onLoaded = null;
				onLoaded = (s, e) => { tabItem.Loaded -= onLoaded; ScrollToSelectedItem(); };
				tabItem.Loaded += onLoaded;
			}
			else
			{
				ScrollToItem(tabItem);
			}
		}

		private void ScrollToItem(TabItem targetItem)
		{
			// Compares the Width property, not ActualWidth. An unset Width is NaN, which is not 0,
			// so auto-sized tabs pass this check.
			if (targetItem.Width == 0)
				return;

			List<TabItem> itemsBefore = Items.Cast<object>().Select(item => ItemContainerGenerator.ContainerFromItem(item) as TabItem)
			.Where(ti => ti != null).TakeWhile(ti => ti != targetItem).ToList();

			// Left edge of the tab, taken as the sum of the actual widths of all earlier
			// containers; panel margins are not included.
			var itemOffset = itemsBefore.Sum(ti => ti.ActualWidth);

			// Tab sticks out past the right edge: scroll so its right edge lines up with the
			// viewport's right edge, plus margin padding.
			if (itemOffset + targetItem.ActualWidth > tabScrollViewer.HorizontalOffset + tabScrollViewer.ViewportWidth)
			{
				var tabOffset = itemOffset + targetItem.ActualWidth - tabScrollViewer.ViewportWidth;

				// The extra margin is added only when neither an earlier tab nor this one is
				// selected. This presumably makes up for the width of a selected tab's header.
				var additionalSpace = !itemsBefore.Any(ti => ti.IsSelected) && !targetItem.IsSelected
					? tabPanelTop.Margin.Left + tabPanelTop.Margin.Right : 0;

				tabOffset = tabOffset + additionalSpace + tabPanelTop.Margin.Left;
				tabScrollViewer.ScrollToHorizontalOffset(tabOffset);

				return;
			}

			// Tab starts before the left edge: scroll so its left edge is the new offset, minus
			// the margins when an earlier tab is selected.
			if (itemOffset < tabScrollViewer.HorizontalOffset)
			{
				var tabOffset = itemOffset;
				var additionalSpace = itemsBefore.Any(ti => ti.IsSelected)
				? tabPanelTop.Margin.Left + tabPanelTop.Margin.Right : 0;
				tabOffset -= additionalSpace;
				tabScrollViewer.ScrollToHorizontalOffset(tabOffset);
			}
		}

		private TabItem GetItemByOffset(double offset)
		{
			// A null container, from an item not yet generated, is not filtered out here, so
			// ti.ActualWidth would throw on it.
			var tabItems = Items.Cast<object>().Select(item => ItemContainerGenerator.ContainerFromItem(item) as TabItem).ToList();
			var current = 0.0;

			foreach (var ti in tabItems)
			{
				// Returns the first tab whose right edge reaches the offset. Example: widths 100
				// and 80 with offset 150 give the second tab, because 100 < 150 ≤ 180.
				if (current + ti.ActualWidth >= offset)
				{
					return ti;
				}
				current += ti.ActualWidth;
			}

			// Offset lies past every tab, so the last one is used; null when there are no items.
			return tabItems.LastOrDefault();
		}

		#endregion
	}
}
