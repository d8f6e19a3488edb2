/*
 * Builds a demo job when the button is clicked. It gets an automation window, creating it on the
 * first successful click and reusing it afterwards, then creates and loads an empty job in a fixed
 * directory. Into that job it adds an ODB layer holding an arc and three pads, and a component
 * layer holding one component with a generated package. If window or job creation fails, a message
 * box is shown and no layer is created. The matrix is updated last, after both layers exist.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PCBI.Automation;

namespace Demo3CSharp {
	public partial class Form1 : Form {
		/// <summary>
		/// Stays null until a window is created successfully, so a failed creation is retried on
		/// the next click.
		/// </summary>
		IPCBIWindow parent = null;

		public Form1() {
			InitializeComponent();
		}

		private void buttonCreateJobAndAddDemoLayers_Click(object sender, EventArgs e) {
			IPCBIWindow window;
			if (parent == null) {
				window = IAutomation.CreateNewPCBIWindow(true, false);
				// On failure the error log is shown and nothing is cached in parent.
				if (window == null) {
					MessageBox.Show("Error:\n" + IAutomation.GetErrorLog(),"Attention", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				parent = window;
			} else {
				window = parent;
			}

			IFilter filter = new IFilter(window);
			try {
				// The path is fixed; an exception here returns before any layer is added.
				filter.CreateAndLoadEmptyJob(@"C:\tests\FilterTests\Job1");
			} catch (Exception excep) {
				MessageBox.Show("Can't create new JobDirectory!\n" + excep.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			//odb layer
			CreateDemoODBLayer(filter);

			//cmp layer
			CreateDemoCMPLayer(window, filter);

			// Skipped when there is no matrix.
			IMatrix matrix = window.GetMatrix();
			if (matrix != null) matrix.UpdateDataAndList();
		}

		static void CreateDemoCMPLayer(IPCBIWindow window, IFilter filter) {
			// The current step's component layer is used when one is returned; only on null is a
			// new "cmp_top" layer created.
			ICMPLayer cmp_layer = window.GetCurrentStep().GetCMPLayer(true);
			if (cmp_layer == null)
				cmp_layer = filter.CreateEmptyCMPLayer("cmp_top", "gerber");

			ICMPObject cmp_obj = filter.CreateComponent(cmp_layer);

			IPackageSpecifics package = filter.CreatePackage("testPack");

			// A closed square outline from (100,100) to (300,300), each edge starting where the
			// previous one ends.
			System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
			path.AddLine(100, 100, 100, 300);
			path.AddLine(100, 300, 300, 300);
			path.AddLine(300, 300, 300, 100);
			path.AddLine(300, 100, 100, 100);
			package.SetGraphicsPath(path);

			package.AddEllipsePin(new System.Drawing.PointF(101, 101), 35, "PinEl1");
			package.AddRectanglePin(new System.Drawing.RectangleF(279, 269, 40, 50), "PinRe1");

			// Five identical pins with a fresh surface each: i = 0..4 places them at x = 100, 120,
			// ..., 180 on y = 155, named PinPo0 to PinPo4.
			for (int i = 0; i < 5; i++) {
				ISurfaceSpecifics pin = package.CreatePolygonPinSurface();
				pin.StartPolygon(false, new System.Drawing.PointF(20, 50));
				pin.AddLine(new System.Drawing.PointF(20, 50), new System.Drawing.PointF(20, 70));
				pin.AddLine(new System.Drawing.PointF(20, 70), new System.Drawing.PointF(35, 70));
				// Rounds one corner with an arc of radius 5 around (35,65); the last line returns
				// to (20,50), closing the contour.
				pin.AddArc(new System.Drawing.PointF(35, 70), new System.Drawing.PointF(40, 65), new System.Drawing.PointF(35, 65), true);
				pin.AddLine(new System.Drawing.PointF(40, 65),  new System.Drawing.PointF(40, 50));
				pin.AddLine(new System.Drawing.PointF(40, 50), new System.Drawing.PointF(20, 50));

				pin.EndPolygon(true);
				package.AddPolygonPin(new System.Drawing.PointF(100 + i * 20, 155), pin, "PinPo" + i);
			}

			
			// The specifics are read, edited and written back together with the package, so the
			// package must be fully built first.
			IComponentSpecifics spec = (IComponentSpecifics)cmp_obj.GetSpecifics();
			spec.Height = 7;
			spec.Location = new System.Drawing.PointF(1000, 500);
			spec.PartName = "partName2";
			spec.Value = "value2";
			spec.Attributes = "attributes2";
			spec.Reference = "Ref2";
			spec.PlacedTop = true;
			cmp_obj.SetSpecifics(spec, package);

		}

		private void CreateDemoODBLayer(IFilter filter) {
			IODBLayer layer1 = filter.CreateEmptyODBLayer("layer1", "gerber", false);
			#region create tooldefinitions
			// The returned indexes are what the arc and pads below pass to SetSpecifics to pick
			// their shape; the octagon definition is created but given to no object.
			int roundToolDef = IFilter.AddToolDefinitionRound(layer1, 10, 0, true);
			int rectToolDef = IFilter.AddToolDefinitionRect(layer1, 20, 1, 20, 50, true);
			int donutToolDef = IFilter.AddToolDefinitionDonut(layer1, 50, 25, 2);
			int octToolDef = IFilter.AddToolDefinitionOct(layer1, 40, 40, 40, 5, 3);
			#endregion

			#region create arc
			IODBObject arcObj = filter.CreateArc(layer1);
			IArcSpecifics arcSpecifics = new IArcSpecifics();
			arcSpecifics.Start = new System.Drawing.PointF(100, 100);
			arcSpecifics.End = new System.Drawing.PointF(100, 300);
			// The center is midway between start and end, giving radius 100 and a half circle.
			arcSpecifics.Center = new System.Drawing.PointF(100, 200);
			arcSpecifics.ClockWise = true;
			arcSpecifics.Positive = true;
			arcSpecifics.Diameter = 10;
			arcObj.SetSpecifics(arcSpecifics, roundToolDef);
			#endregion

			#region create pads
			// Three pads on y = 400 at x = 400, 300 and 200, using the round, rect and donut
			// definitions in turn.
			IODBObject padObj1 = filter.CreatePad(layer1);
			IPadSpecifics padSpecifics1 = new IPadSpecifics();
			padSpecifics1.Location = new System.Drawing.PointF(400, 400);
			padSpecifics1.Positive = true;
			padObj1.SetSpecifics(padSpecifics1, roundToolDef);

			IODBObject padObj2 = filter.CreatePad(layer1);
			IPadSpecifics padSpecifics2 = new IPadSpecifics();
			padSpecifics2.Location = new System.Drawing.PointF(300, 400);
			padSpecifics2.Positive = true;
			padObj2.SetSpecifics(padSpecifics2, rectToolDef);

			IODBObject padObj3 = filter.CreatePad(layer1);
			IPadSpecifics padSpecifics3 = new IPadSpecifics();
			padSpecifics3.Location = new System.Drawing.PointF(200, 400);
			padSpecifics3.Positive = true;
			padObj3.SetSpecifics(padSpecifics3, donutToolDef);

			#endregion
		}
	}
}
