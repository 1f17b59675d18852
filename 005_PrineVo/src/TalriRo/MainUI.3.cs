/*
 * Shows module screens in the main window and keeps panels that were already built, so a module
 * opened again reuses its panel. The abstract processor holds the panel cache keyed by module
 * name, the current screen and a static current module type. One subclass hosts screens inside tab
 * pages and the other inside a sidebar workspace. Each constructor registers itself as
 * MainUI.screenProcessor. LoadScreen either reuses a cached panel or builds a new one, sets its
 * layout on the UI thread through Invoke when called from another thread, and then records it as
 * CurrentScreen.
 */
using TalriRo.Events;
using Sydara.Lookup;
using TalriRo.Repository;
using PrineVo;
using PrineVo.Menus;
using PrineVo.Modules.Dialog;
using PrineVo.ThongBao;
using static PrineVo.Views;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PrineVo.PageReport;
using PrineVo.Entities;
using System.Collections;
using PrineVo.Controls.Panels;

namespace TalriRo {
	public abstract class ScreenProcessor {
		public Form MainForm;

		/// <summary>
		/// Keyed by ModuleItem.ModuleName. A second load with the same name takes this entry and
		/// never builds a new panel.
		/// </summary>
		protected readonly IDictionary<string, Control> loadedPanels = new Dictionary<string, Control>();

		/// <summary>
		/// Reference control: new panels copy its position, size and anchor.
		/// </summary>
		protected Control Screen;

		public Control CurrentScreen;

		public ContextMenuStrip TileContextMenu;

		/// <summary>
		/// Static, so it is shared by every processor. The sidebar LoadScreen sets it to None when
		/// its arguments are missing.
		/// </summary>
		public static ModuleType CurrentModule = ModuleType.None;

		protected ScreenProcessor(Form form, ContextMenuStrip menuStrip, Control screen) {
			MainForm = form;
			Screen = screen;
			TileContextMenu = menuStrip;
		}

		public abstract void SelectModule(string module);

		/// <summary>
		/// Reloads the module list on the calling thread first. Only then, on the UI thread, it
		/// shows a message and restarts the current screen, but only when that screen is a
		/// SydaraScreen.
		/// </summary>
		public virtual void RefreshModule(ModuleItem item) {
			UIModules.LoadModules(true);
			MainForm.Invoke((MethodInvoker)delegate {
				Msg.Info("Refreshing...", "");
				if (CurrentScreen is SydaraScreen screen) {
					screen.Start();
				}
			});
		}

		/// <summary>
		/// Please call this methd before LoadScreen base
		/// </summary>
		protected void HideCurrentScreen() {
			// Marshals to the UI thread when needed. Errors are logged and not rethrown, so the
			// caller's screen load still goes on.
			try {
				if (CurrentScreen != null) {
					if (CurrentScreen.InvokeRequired) {
						CurrentScreen.Invoke((MethodInvoker)delegate {
							CurrentScreen.Visible = false;
						});
					} else {
						CurrentScreen.Visible = false;
					}
				}
			} catch (Exception ex) {
				Msg.LogError(ex);
			}
		}

		public abstract void OnUpdateModule();

		public abstract void LoadScreen(ModuleItem item);
	}

	public class TabScreenProcessor : ScreenProcessor {
		private MetroFramework.Controls.MetroSetTabControl tabMain;

		public TabScreenProcessor(Form form,
			ContextMenuStrip menuStrip, MetroFramework.Controls.MetroSetTabControl tab) : base(form, menuStrip, tab) {
			// Overwrites any processor registered earlier.
			MainUI.screenProcessor = this;

			tabMain = tab;
			tabMain.SelectedIndexChanged += TabMain_SelectedIndexChanged;
		}

		private void TabMain_SelectedIndexChanged(object sender, EventArgs e) {
			var page = tabMain.SelectedTab;
			if (page == null) return;

			var module = page.Tag as ModuleItem;

			// A page that already holds a control was loaded before, so its first control is only
			// shown again and nothing is rebuilt.
			if (page.Controls.Count > 0) {
				page.Controls[0].Visible = true;
			} else {
				if (module != null) {
					LoadScreen(module);
				} else {
					// The home page carries no module tag. While it is empty, the home toolbar
					// action is dispatched to fill it.
					if("pageHome" == page.Name && page.Controls.Count <= 0) {
						ToolbarManager.Dispatch("lblS01Home");
					}
				}
			}
			// Config form
			MainUI.Dispatch(new MenuActionEventArgs() {
				MenuName = page.Name,
				Action = MainAction.ModuleOpened,
			});
		}

		public override void SelectModule(string module) {
			// Tab pages are looked up by name. Unknown names are ignored.
			if (tabMain.TabPages.ContainsKey(module)) {
				tabMain.SelectedTab = tabMain.TabPages[module];
			}
		}

		public override void OnUpdateModule() {
			foreach (TabPage x in tabMain.TabPages) {
				ModuleItem item = x.Tag as ModuleItem;
				// Pages whose tag is not a ModuleItem keep their visibility.
				if (item != null) {
					x.Visible = item.HasAccess;
				}
			}
		}

		public override void LoadScreen(ModuleItem item) {
			HideCurrentScreen();

			// New or cached panels start 30 px right of the reference control. For example, with
			// Screen.Left 10 the panel sits at x = 40 before SlideTo animates it.
			int offset = 30;

			Control wp = null;
			string name = item.ModuleName;

			if (loadedPanels.ContainsKey(name)) {
				wp = loadedPanels[name];
				wp.Location = new Point(Screen.Left + offset, 0);

				wp.Visible = true;

			} else {
				wp = new SydaraScreen() {
					Module = item,
					Name = name,
					TileMenuStrip = TileContextMenu,
					Margin = new Padding(0)
				};
				// must do create panel on main thread
				if (MainForm.InvokeRequired) {
					MainForm.Invoke((MethodInvoker)delegate {
						wp.Location = new Point(Screen.Left + offset, 0);
						wp.Size = Screen.Size;
						wp.Anchor = Screen.Anchor;
						loadedPanels[name] = wp;
					});
				} else {
					wp.Location = new Point(Screen.Left + offset, 0);
					wp.Size = Screen.Size;
					wp.Anchor = Screen.Anchor;
					loadedPanels[name] = wp;
				}
				// Added to whichever tab is selected now, which is the module's page when this
				// runs from the selection handler.
				tabMain.SelectedTab.Controls.Add(wp);
			}

			// SlideTo must do on main thread
			if (wp.InvokeRequired) {
				// CurrentScreen is assigned in the same UI-thread step that starts the slide.
				wp.Invoke((MethodInvoker)delegate {
					wp.SlideTo(SlideDirection.LeftToRight, true, 300, true);
					CurrentScreen = wp;
				});
			} else {
				wp.SlideTo(SlideDirection.LeftToRight, true, 300, true);
				CurrentScreen = wp;
			}
		}

	}

	public class SidebarScreenProcessor : ScreenProcessor {
		public SydaraSidebar Sidebar;

		public SidebarScreenProcessor(Form form, ContextMenuStrip menuStrip,
			SydaraSidebar sidebar, Panel screen) : base(form, menuStrip, screen) {
			MainUI.screenProcessor = this;
			Sidebar = sidebar;
		}

		public override void SelectModule(string module) {
			Sidebar.SelectModule(module);
		}

		public override void OnUpdateModule() {
			foreach (var item in Sidebar.pnlIems.Controls) {
				// Only sidebar entries tagged with a ModuleItem are shown or hidden by access.
				if (item is Control ctrl && ctrl.Tag is ModuleItem it) {
					ctrl.Visible = it.HasAccess;
				}
			}
		}

		public override void LoadScreen(ModuleItem item) {
			// With anything missing, only the module type is reset; CurrentScreen keeps its old
			// value.
			if (MainForm == null || Screen == null || item == null) {
				ScreenProcessor.CurrentModule = ModuleType.None;
				return;
			}
			ScreenProcessor.CurrentModule = item.ModuleType;

			Control wp = null;
			string name = item.ModuleName;

			if (loadedPanels.ContainsKey(name)) {
				wp = loadedPanels[name];
				wp.Visible = true;
			} else {
				// This module type gets a report panel instead of a SydaraScreen, and no Module is
				// assigned to it.
				if (item.ModuleType == ModuleType.lblCN8QuanTri) {
					var reportPanel = new SydaraBaoCaoPanel {
						Size = Screen.Size,
						TileMenuStrip = TileContextMenu,
					};

					wp = reportPanel;

				} else {
					var newPanel = new SydaraScreen() {
						Module = item,
						Size = Screen.Size,
						TileMenuStrip = TileContextMenu,
					};
					wp = newPanel;
				}

				wp.Name = name;
				// must do create panel on main thread
				if (MainForm.InvokeRequired) {
					MainForm.Invoke((MethodInvoker)delegate {
						wp.Location = new Point(0, 0);
						// Fill docking sizes the panel to the workspace.
						wp.Dock = DockStyle.Fill;
						loadedPanels[name] = wp;
					});
				} else {
					wp.Location = new Point(0, 0);
					wp.Dock = DockStyle.Fill;
					loadedPanels[name] = wp;
				}
				// Only new panels are added to the workspace; cached ones were added when first
				// built.
				Sidebar.Workspaces.Add(wp);
			}
			// Unlike the tab variant, no earlier screen is hidden and no slide animation runs.
			CurrentScreen = wp;
		}
	}
}
