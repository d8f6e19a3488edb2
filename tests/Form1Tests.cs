/*
 * Clicks Form1's private button1 through reflection, then inspects the window that Form1 keeps in
 * its private parent field. The first test checks what one click builds: the layer list, the tool
 * definitions, the arc, the pads and the component. The second test checks that a second click
 * reuses the same window and adds a second component, while layer1 still holds four objects.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PCBI.Automation;
using Xunit;

namespace Demo3CSharp {
	public class Form1Tests {
		/// <summary>
		/// The fields are found by name through reflection, so renaming button1 or parent in Form1
		/// makes GetField return null and every test here fails with a null reference.
		/// </summary>
		static IPCBIWindow Click(Form1 form) {
			((Button)Private(form, "button1")).PerformClick();
			return (IPCBIWindow)Private(form, "parent");
		}

		static object Private(Form1 form, string name) {
			return typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		/// <summary>
		/// Single throws unless exactly one layer in the current step has that name, so a duplicate
		/// or missing layer fails the test; the cast throws if the layer has another type.
		/// </summary>
		static T Layer<T>(IPCBIWindow window, string name) where T : ILayer {
			return (T)window.GetCurrentStep().Layers.Single(l => l.Name == name);
		}

		[Fact]
		public void OneClickShowsBothLayersWithTheirObjects() {
			using (Form1 form = new Form1()) {
				form.Show();
				IPCBIWindow window = Click(form);
				Assert.Equal(new[] { "layer1 (objects: 4)", "cmp_top (objects: 1)" }, window.LayerList.Items.Cast<string>());

				IODBLayer layer1 = Layer<IODBLayer>(window, "layer1");
				Assert.Equal(4, layer1.ToolDefinitions.Count);
				IODBObject arc = (IODBObject)layer1.Objects[0];
				IArcSpecifics arcSpec = (IArcSpecifics)arc.GetSpecifics();
				// Both sides are boxed into object arrays, so types count as well as values: the
				// tool index must be an int and each coordinate a float.
				Assert.Equal(new object[] { 0, 10f, 100f, 100f, 100f, 300f }, new object[] { arc.ToolIndex, arcSpec.Diameter, arcSpec.Start.X, arcSpec.Start.Y, arcSpec.End.X, arcSpec.End.Y });
				// The arc is at index 0, so pad i is object i + 1; for example, the third pad is
				// Objects[3], with tool 2 at X 200 and Y 400.
				int[] padTools = { 0, 1, 2 };
				float[] padX = { 400, 300, 200 };
				for (int i = 0; i < 3; i++) {
					IODBObject pad = (IODBObject)layer1.Objects[i + 1];
					IPadSpecifics padSpec = (IPadSpecifics)pad.GetSpecifics();
					Assert.Equal(new object[] { padTools[i], padX[i], 400f }, new object[] { pad.ToolIndex, padSpec.Location.X, padSpec.Location.Y });
				}

				ICMPObject component = (ICMPObject)Layer<ICMPLayer>(window, "cmp_top").Objects.Single();
				IComponentSpecifics spec = (IComponentSpecifics)component.GetSpecifics();
				Assert.Equal(new object[] { "Ref2", "partName2", "value2", "attributes2", 7f, 1000f, 500f, true },
					new object[] { spec.Reference, spec.PartName, spec.Value, spec.Attributes, spec.Height, spec.Location.X, spec.Location.Y, spec.PlacedTop });
				Assert.Equal("testPack", component.Package.Name);
				Assert.Equal(7, component.Package.Pins.Count);
				// The first two pins are skipped; the other five all sit at Y 155 and are spaced
				// 20 apart in X.
				Assert.Equal(new[] { "100,155", "120,155", "140,155", "160,155", "180,155" },
					component.Package.Pins.Skip(2).Select(p => p.Location.X + "," + p.Location.Y));
			}
		}

		[Fact]
		public void SecondClickAddsAComponentInTheSameWindow() {
			using (Form1 form = new Form1()) {
				form.Show();
				IPCBIWindow window = Click(form);
				Assert.Same(window, Click(form));
				Assert.Equal(2, Layer<ICMPLayer>(window, "cmp_top").Objects.Count);
				Assert.Equal(4, Layer<IODBLayer>(window, "layer1").Objects.Count);
			}
		}
	}
}
