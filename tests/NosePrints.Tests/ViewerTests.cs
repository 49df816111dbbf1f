/*
 * Tests the visualiser through its renderers, detail views and main form, which is built from a
 * temporary folder plus the sample assembly's path or from the result of Sample.Scan. The helpers
 * drive the form's playground with synthetic mouse events. Click turns a clip's centre into
 * control coordinates and raises the protected Control handlers by reflection. FindStack picks a
 * stack by the type of its top metric, by whether its page is shown and by whether it has a button
 * bar. ShowTwice reuses one detail view for two metrics, so rows left from an earlier show would
 * surface.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using NosePrintsScanner;
using NosePrintsViz;
using NosePrintsViz.DetailedViews;
using NosePrintsViz.Stacks;
using SwiftVisLib;
using Xunit;

namespace NosePrints.Tests
{
	public class ViewerTests
	{
		/// <summary>
		/// Each name is both the file name of one analysis XML in the scan folder and the suffix of
		/// a stack key in the scan test.
		/// </summary>
		private static readonly string[] SmellNames = { "DataClass", "MiddleMan", "Primitive", "LongParameterList",
			"LargeClass", "RefusedBequest", "FeatureEnvy", "LongMethod", "DataClumps", "MessageChain" };

		[Fact]
		public void GalleryDrawsEveryRendererAndTheLegend()
		{
			SmellPlayGround playground = new SmellPlayGround();
			playground.Init(1000, 800);
			playground.DoGraphics();
			// Besides the count, every child clip, renderer or legend, must hold at least one
			// drawn clip, so an empty renderer fails even when the count matches.
			Assert.Equal(11, playground.m_panelClip.Children.Count);
			foreach (MovieClip smell in playground.m_panelClip.Children)
				Assert.NotEmpty(smell.Children);
		}

		[Fact]
		public void RenderersDrawAWideDataClassAndALargeClassOfEmptyMethods()
		{
			// Both renderers add their top clip to this page, so the DataClass drawing is
			// Children[0] and the LargeClass drawing is Children[1].
			MovieClip page = new MovieClip(0, 0, new System.Drawing.Size(400, 66));
			DataClassSmell data = new DataClassSmell();
			data.Name = "Wide";
			data.Variables = 200;
			new NosePrintsViz.Smells.DataClass().Draw(page, data, 0, 0, 350, 50);
			// DataClass: the variables, their second column, then the methods after both.
			MovieClipList box = page.Children[0].Children[0].Children;
			// The methods must start exactly at the right edge of the second variables column,
			// with no overlap and no gap.
			Assert.Equal(box[1].X + box[1].Width, box[2].X);

			// LargeClass: methods that are all empty each get the shortest bar.
			LargeClassSmell large = new LargeClassSmell();
			// Two methods, both with count 0, so every bar checked below must come out at
			// METHOD_HEIGHT.
			large.MethodCounts.Add(0);
			large.MethodCounts.Add(0);
			new NosePrintsViz.Smells.LargeClass().Draw(page, large, 0, 0, 300, 50);
			// The bars sit three levels below the LargeClass clip, the page's second child.
			foreach (MovieClip bar in page.Children[1].Children[0].Children[0].Children)
				Assert.Equal(NosePrintsViz.Smells.AbstractSmell.METHOD_HEIGHT, bar.Width);
		}

		[Fact]
		public void EachDetailViewListsItsMetricAndDropsThePreviousRows()
		{
			FeatureEnvySmell envy = new FeatureEnvySmell();
			envy.Family.Add("m_rate");
			envy.Foreign["Customer"] = new ArrayList();
			DataClassSmell data = new DataClassSmell();
			data.ExtractableMethods.Add("Print");
			LargeClassSmell large = new LargeClassSmell();
			large.MethodCounts.Add(12);
			MiddleManSmell middle = new MiddleManSmell();
			middle.EmptyFeatures.Add("Forward()");
			middle.WorkingFeatures.Add("Own()");
			MessageChainSmell chain = new MessageChainSmell();
			chain.Klasses["Walker"] = 1;

			// The expected strings are the first cell of every row over all grids, joined by '|';
			// FeatureEnvy gives its family entry before the foreign class name.
			Assert.Equal("m_rate|Customer", ShowTwice(new FeatureEnvySmell(), envy));
			Assert.Equal("Print", ShowTwice(new DataClassSmell(), data));
			Assert.Equal("12", ShowTwice(new LargeClassSmell(), large));
			Assert.Equal("Forward()|Own()", ShowTwice(new MiddleManSmell(), middle));
			Assert.Equal("Walker", ShowTwice(new MessageChainSmell(), chain));
			// A fresh view for the chain: its first control must sit in column 1 of the table
			// layout, not column 0.
			AbstractDetailedView chainView = AbstractDetailedViewFactory.GetDetailedView(chain);
			Assert.Equal(1, chainView.tableLayoutPanel1.GetColumn(chainView.tableLayoutPanel1.Controls[0]));
		}

		/// <summary>
		/// Shows the metric, then another of its type with other entries, and gives the rows of
		/// each grid joined.
		/// </summary>
		private static string ShowTwice(AbstractSmellMetric other, AbstractSmellMetric metric)
		{
			// The second view first shows the empty metric and then the real one, so stale rows
			// from a previous ShowDetail would show up in the joined result.
			AbstractDetailedViewFactory.GetDetailedView(metric).ShowDetail(metric);
			AbstractDetailedView view = AbstractDetailedViewFactory.GetDetailedView(other);
			view.ShowDetail(other);
			view.ShowDetail(metric);
			ArrayList cells = new ArrayList();
			// Each grid's DataSource is cast to DataTable, so a grid bound to anything else makes
			// the cast throw.
			foreach (DataGridView grid in view.tableLayoutPanel1.Controls)
				foreach (DataRow row in ((DataTable)grid.DataSource).Rows)
					cells.Add(row[0]);
			return string.Join("|", cells.ToArray());
		}

		[Fact]
		public void ScanStartWritesTheFolderAndShowsAStackPerStackProperty()
		{
			// A unique folder keeps runs from sharing results.
			string folder = Path.Combine(Path.GetTempPath(), "noseprints-" + Guid.NewGuid());
			MainForm form = new MainForm(new[] { folder, typeof(SmellSample.Customer).Assembly.Location });
			Hashtable stackProps = new Hashtable();
			foreach (string name in SmellNames)
				foreach (AbstractSmellMetric m in ((Hashtable)AbstractSmellMetric.LoadAnalysis(Path.Combine(folder, name + ".xml"), name)).Values)
					stackProps[m.GetStackProperty() + "." + name] = m;
			Assert.Equal(stackProps.Count, form.PlayGround.m_stacks.Count);
		}

		[Fact]
		public void StackButtonsStepThroughTheStackAndStopAtItsStart()
		{
			MainForm form = new MainForm(new[] { Sample.Scan().FullName });
			AbstractStack stack = FindStack(form, typeof(LongParameterListSmell), true);
			AbstractSmellMetric first = stack.Top();
			// A stack's button bar is its first child; previous is the bar's first clip, next its
			// second.
			MovieClip prev = stack.StackClip.Children[0].Children[0];
			MovieClip next = stack.StackClip.Children[0].Children[1];
			// Previous at the start leaves the top metric unchanged, next replaces it, and
			// previous brings the same object back.
			Click(form.PlayGround, prev, false);
			Assert.Same(first, stack.Top());
			Click(form.PlayGround, next, false);
			Assert.NotSame(first, stack.Top());
			Click(form.PlayGround, prev, false);
			Assert.Same(first, stack.Top());
		}

		[Fact]
		public void PageButtonsShowTheNextAndThePreviousPage()
		{
			MainForm form = new MainForm(new[] { Sample.Scan().FullName });
			MovieClipList clips = form.PlayGround.m_panelClip.Children;
			// The last two panel children are the page buttons; every child before them is a page.
			MovieClip nextPage = clips[clips.Count - 1];
			MovieClip prevPage = clips[clips.Count - 2];
			Click(form.PlayGround, nextPage, false);
			Assert.False(clips[0].Visible);
			Assert.True(clips[1].Visible);
			Click(form.PlayGround, prevPage, false);
			// From page 1 the first click reaches page 0; the second must not move past it.
			Click(form.PlayGround, prevPage, false);
			Assert.True(clips[0].Visible);
			Assert.False(clips[1].Visible);
			for (int page = 0; page < clips.Count - 2; page++)
				foreach (MovieClip stack in clips[page].Children)
					Assert.True(stack.X + stack.Width <= form.PlayGround.Width && stack.Y + stack.Height <= form.PlayGround.Height - 32);
		}

		[Fact]
		public void ClickOnASmellShowsItsDetailViewOrTheFactorysMessage()
		{
			MainForm form = new MainForm(new[] { Sample.Scan().FullName });
			Control panel = form.PlayGround.DetailPanel;
			// MessageChain has a detail view; LongMethod has none, so the panel instead gets one
			// control whose Text is the factory's message.
			Click(form.PlayGround, FindStack(form, typeof(MessageChainSmell), false).StackClip, false);
			Assert.IsType<MessageChainDetail>(Assert.Single(panel.Controls));
			Click(form.PlayGround, FindStack(form, typeof(LongMethodSmell), false).StackClip, false);
			Assert.Equal("Detailed view of LongMethodSmell is not implemented", ((Control)Assert.Single(panel.Controls)).Text);
		}

		[Fact]
		public void DoubleClickAddsTheSmellToTheReviewList()
		{
			MainForm form = new MainForm(new[] { Sample.Scan().FullName });
			Click(form.PlayGround, FindStack(form, typeof(MessageChainSmell), false).StackClip, true);
			// A new ToReview instance still lists the smell, so the double-click must have stored
			// it beyond the form; the newest entry is the last row.
			DataGridView grid = (DataGridView)Assert.Single(new ToReview().Controls);
			DataTable saved = (DataTable)grid.DataSource;
			Assert.Equal("MessageChainSmell this.m_node.Next.Child.Text", saved.Rows[saved.Rows.Count - 1][0]);
		}

		/// <summary>
		/// The first stack on the shown page whose top metric has the type and that has, or has not,
		/// the bar of buttons that a stack of several smells gets.
		/// </summary>
		private static AbstractStack FindStack(MainForm form, Type type, bool withButtons)
		{
			// The parent's Visible flag limits the search to the shown page; a stack has buttons
			// when its first child clip's Object is the stack itself.
			foreach (AbstractStack stack in form.PlayGround.m_stacks)
				if (stack.Top().GetType() == type && stack.StackClip.Parent.Visible
					&& withButtons == (stack.StackClip.Children[0].Object == stack))
					return stack;
			throw new InvalidOperationException("no stack of " + type.Name);
		}

		/// <summary>
		/// Presses the mouse in the middle of the clip, as the control's own events do.
		/// </summary>
		private static void Click(Control control, MovieClip clip, bool doubleClick)
		{
			// Starts at the clip's centre and adds the X and Y of the clip and each parent, giving
			// a point relative to the control.
			int x = clip.Width / 2, y = clip.Height / 2;
			for (MovieClip c = clip; c != null; c = c.Parent)
			{
				x += c.X;
				y += c.Y;
			}
			MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
			Raise(control, "OnMouseDown", e);
			Raise(control, "OnMouseUp", e);
			Raise(control, "OnClick", e);
			if (doubleClick) Raise(control, "OnDoubleClick", e);
		}

		private static void Raise(Control control, string method, EventArgs e)
		{
			// The handlers are protected, so they are found on Control by reflection; overrides in
			// the playground still run through virtual dispatch.
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
		}
	}
}
