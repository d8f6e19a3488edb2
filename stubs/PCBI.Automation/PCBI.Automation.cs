// Plain stand-in for the host PCB program's automation library, which can't be had here. It keeps in
// memory what it is given and shows the loaded job's layers in a window; it computes nothing else.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

namespace PCBI.Automation {
	public static class IAutomation {
		static string errorLog = "";

		public static IPCBIWindow CreateNewPCBIWindow(bool visible, bool topMost) {
			try {
				IPCBIWindow window = new IPCBIWindow { TopMost = topMost };
				if (visible) window.Show();
				return window;
			} catch (Exception e) {
				errorLog += e.Message + "\n";
				return null;
			}
		}

		public static string GetErrorLog() {
			return errorLog;
		}
	}

	/// <summary>The host's window: the loaded job and the list of its current step's layers.</summary>
	public class IPCBIWindow : Form {
		public readonly ListBox LayerList = new ListBox { Dock = DockStyle.Fill };
		internal string JobPath;
		internal readonly Dictionary<string, IStep> Steps = new Dictionary<string, IStep>();
		internal IStep CurrentStep;

		public IPCBIWindow() {
			Text = "Layers";
			Controls.Add(LayerList);
		}

		public IStep GetCurrentStep() {
			return CurrentStep;
		}

		public IMatrix GetMatrix() {
			return new IMatrix { window = this };
		}
	}

	public class IMatrix {
		internal IPCBIWindow window;

		public void UpdateDataAndList() {
			window.LayerList.Items.Clear();
			foreach (ILayer layer in window.CurrentStep.Layers)
				window.LayerList.Items.Add(layer.Name + " (objects: " + layer.Objects.Count + ")");
		}
	}

	public class IStep {
		public readonly List<ILayer> Layers = new List<ILayer>();

		/// <summary>
		/// This stub ignores top and returns the step's first component layer, or null when there
		/// is none, whichever side is asked for; the library returns the component layer of the
		/// side asked for.
		/// </summary>
		public ICMPLayer GetCMPLayer(bool top) {
			return (ICMPLayer)Layers.Find(layer => layer is ICMPLayer);
		}
	}

	public class ILayer {
		public string Name;
		public readonly List<IObject> Objects = new List<IObject>();
	}

	public class IODBLayer : ILayer {
		/// <summary>The sizes of each tool definition, by its tool number.</summary>
		public readonly Dictionary<int, float[]> ToolDefinitions = new Dictionary<int, float[]>();
	}

	public class ICMPLayer : ILayer {
	}

	public class IFilter {
		readonly IPCBIWindow window;

		public IFilter(IPCBIWindow window) {
			this.window = window;
		}

		/// <summary>Creates the job's directory and loads the job; the job already loaded keeps its steps.</summary>
		public void CreateAndLoadEmptyJob(string path) {
			Directory.CreateDirectory(path);
			if (window.JobPath == path) return;
			window.JobPath = path;
			window.Steps.Clear();
			window.CurrentStep = null;
		}

		public IODBLayer CreateEmptyODBLayer(string name, string stepName, bool negative) {
			return AddLayer(new IODBLayer { Name = name }, stepName);
		}

		public ICMPLayer CreateEmptyCMPLayer(string name, string stepName) {
			return AddLayer(new ICMPLayer { Name = name }, stepName);
		}

		T AddLayer<T>(T layer, string stepName) where T : ILayer {
			IStep step;
			if (!window.Steps.TryGetValue(stepName, out step)) window.Steps[stepName] = step = new IStep();
			window.CurrentStep = step;
			int index = step.Layers.FindIndex(l => l.Name == layer.Name);
			if (index < 0) step.Layers.Add(layer);
			else step.Layers[index] = layer;
			return layer;
		}

		public IODBObject CreateArc(IODBLayer layer) {
			return new IODBObject(layer, new IArcSpecifics());
		}

		public IODBObject CreatePad(IODBLayer layer) {
			return new IODBObject(layer, new IPadSpecifics());
		}

		public ICMPObject CreateComponent(ICMPLayer layer) {
			return new ICMPObject(layer);
		}

		public IPackageSpecifics CreatePackage(string name) {
			return new IPackageSpecifics { Name = name };
		}

		/// <summary>
		/// This stub stores the sizes exactly as given and ignores inMils, so the flag changes
		/// nothing; the library uses that flag to choose the unit in which it reads the sizes.
		/// </summary>
		public static int AddToolDefinitionRound(IODBLayer layer, float diameter, int toolNumber, bool inMils) {
			return AddToolDefinition(layer, toolNumber, diameter);
		}

		public static int AddToolDefinitionRect(IODBLayer layer, float width, int toolNumber, float height, float cornerRadius, bool inMils) {
			return AddToolDefinition(layer, toolNumber, width, height, cornerRadius);
		}

		public static int AddToolDefinitionDonut(IODBLayer layer, float outerDiameter, float innerDiameter, int toolNumber) {
			return AddToolDefinition(layer, toolNumber, outerDiameter, innerDiameter);
		}

		public static int AddToolDefinitionOct(IODBLayer layer, float width, float height, float cornerSize, float cornerRadius, int toolNumber) {
			return AddToolDefinition(layer, toolNumber, width, height, cornerSize, cornerRadius);
		}

		static int AddToolDefinition(IODBLayer layer, int toolNumber, params float[] sizes) {
			layer.ToolDefinitions[toolNumber] = sizes;
			return toolNumber;
		}
	}

	public class IObjectSpecifics {
		internal IObjectSpecifics Copy() {
			return (IObjectSpecifics)MemberwiseClone();
		}
	}

	public class IArcSpecifics : IObjectSpecifics {
		public PointF Start, End, Center;
		public bool ClockWise, Positive;
		public float Diameter;
	}

	public class IPadSpecifics : IObjectSpecifics {
		public PointF Location;
		public bool Positive;
	}

	public class IComponentSpecifics : IObjectSpecifics {
		public float Height;
		public PointF Location;
		public string PartName, Value, Attributes, Reference;
		public bool PlacedTop;
	}

	/// <summary>An object on its layer; its specifics are handed out as copies, so edits count only once handed back.</summary>
	public class IObject {
		internal IObjectSpecifics Specifics;

		internal IObject(ILayer layer, IObjectSpecifics specifics) {
			Specifics = specifics;
			layer.Objects.Add(this);
		}

		public IObjectSpecifics GetSpecifics() {
			return Specifics.Copy();
		}
	}

	public class IODBObject : IObject {
		public int ToolIndex;

		internal IODBObject(ILayer layer, IObjectSpecifics specifics) : base(layer, specifics) {
		}

		public void SetSpecifics(IObjectSpecifics specifics, int toolIndex) {
			Specifics = specifics;
			ToolIndex = toolIndex;
		}
	}

	public class ICMPObject : IObject {
		public IPackageSpecifics Package;

		internal ICMPObject(ILayer layer) : base(layer, new IComponentSpecifics()) {
		}

		public void SetSpecifics(IComponentSpecifics specifics, IPackageSpecifics package) {
			Specifics = specifics;
			Package = package;
		}
	}

	public class IPackageSpecifics {
		public string Name;
		public GraphicsPath Outline;
		/// <summary>Each pin's name and place, and its ellipse's diameter, rectangle or polygon surface.</summary>
		public readonly List<(string Name, PointF Location, object Shape)> Pins = new List<(string, PointF, object)>();

		public void SetGraphicsPath(GraphicsPath path) {
			Outline = path;
		}

		public void AddEllipsePin(PointF center, float diameter, string name) {
			Pins.Add((name, center, diameter));
		}

		public void AddRectanglePin(RectangleF rectangle, string name) {
			Pins.Add((name, rectangle.Location, rectangle));
		}

		public void AddPolygonPin(PointF location, ISurfaceSpecifics surface, string name) {
			Pins.Add((name, location, surface));
		}

		public ISurfaceSpecifics CreatePolygonPinSurface() {
			return new ISurfaceSpecifics();
		}
	}

	/// <summary>A polygon's edges: a line as its two ends, an arc as its start, end and center, kept clockwise.</summary>
	public class ISurfaceSpecifics {
		public readonly List<PointF[]> Edges = new List<PointF[]>();

		public void StartPolygon(bool negative, PointF start) {
			Edges.Clear();
		}

		public void AddLine(PointF start, PointF end) {
			Edges.Add(new[] { start, end });
		}

		public void AddArc(PointF start, PointF end, PointF center, bool clockWise) {
			Edges.Add(clockWise ? new[] { start, end, center } : new[] { end, start, center });
		}

		public void EndPolygon(bool close) {
		}
	}
}
