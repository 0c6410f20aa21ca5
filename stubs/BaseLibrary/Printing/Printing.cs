// Stand-in for the base library's printing interfaces: the printable control, the bricks a
// document is made of, and the conversion between pixels and document units (1/300 inch).
using System.Collections;
using System.Drawing;

namespace DevExpress.XtraPrinting {
	/// <summary>
	/// The printing system calls Initialize, then CreateArea for each of its areas.
	/// </summary>
	public interface IPrintable {
		void Initialize(PrintingSystem ps);
		void CreateArea(string areaName, IBrickGraphics graph);
	}

	public interface IBrick {
		void Draw(Graphics g, RectangleF rect);
		Hashtable GetProperties();
		void SetProperties(Hashtable properties);
		void SetProperties(object[,] properties);
	}

	public interface IAccessible {
		object GetProperty(string name);
		void SetProperty(string name, object value);
		object InvokeMethod(string name, object[] args);
	}

	public class GraphicsDpi {
		public const float Pixel = 96f;
		public const float Document = 300f;
		public static float UnitToDpi(GraphicsUnit unit) {
			switch(unit) {
				case GraphicsUnit.Inch: return 1f;
				case GraphicsUnit.Point: return 72f;
				case GraphicsUnit.Millimeter: return 25.4f;
				case GraphicsUnit.Document: return Document;
				case GraphicsUnit.Display: return 100f;
				default: return Pixel;
			}
		}
	}

	public class GraphicsUnitConverter {
		public static float Convert(float value, float fromDpi, float toDpi) { return value * toDpi / fromDpi; }
		public static float Convert(float value, GraphicsUnit fromUnit, GraphicsUnit toUnit) {
			return Convert(value, GraphicsDpi.UnitToDpi(fromUnit), GraphicsDpi.UnitToDpi(toUnit));
		}
	}
}
