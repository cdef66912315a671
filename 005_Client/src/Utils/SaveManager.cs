/*
 * Turns a WPF DataGrid's rows into tab-separated text, one CRLF-terminated line per item after a
 * header line, and lets the user write a string to a chosen text file. ExportDataGridSqlPlayer
 * also exports template columns by asking the server's player type table for each player's
 * notation. ExportDataGrid keeps only visible bound columns with untranslated headers. Cell values
 * come from walking each column's binding path by reflection.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Controls;
using Microsoft.Win32;
using Server.Sql.Object;

namespace Client.Utils
{
	public class SaveManager
	{
		public delegate void DataGridExportCompleted(string data);

		public static void SaveToFile(string filename, string data)
		{
			SaveFileDialog filedialog = new SaveFileDialog();
			filedialog.Filter = "Text Files | *.txt";
			filedialog.DefaultExt = "txt";
			// Nothing is written unless the user confirms the dialog, and the file written is the
			// one picked there.
			if (filedialog.ShowDialog() == true)
			{
				using (Stream stream = filedialog.OpenFile())
				{
					using (StreamWriter sw = new StreamWriter(stream))
					{
						sw.Write(data);
					}
					stream.Close();
				}
			}
		}

		public static string ExportDataGridSqlPlayer(DataGrid grid, bool isLetterNotation)
		{
			// Each failure returns a localized message in place of the export text, so callers get
			// a string in every case; a null ItemsSource instead gives an empty string.
			if (grid == null)
				return Lang.T("Error : no grid selected");
			if (ServerData.Instance.PlayerTypeTable == null)
				return Lang.T("Error : PlayerTypeTable available ");

			var sb = new StringBuilder();

			var itemsSource = grid.ItemsSource;
			var delimiter = "\t";
			var value = String.Empty;
			PropertyInfo prop = null;
			Binding binding = null;

			if (itemsSource == null)
				return string.Empty;

			//HEADER
			foreach (var column in grid.Columns)
			{
				// Template columns are kept by SortMemberPath, which later names the
				// characteristic to look up, and their Visibility is not checked. The body repeats
				// the same test so that headers and cells line up.
				if ((column is DataGridBoundColumn && (Visibility) column.Visibility == Visibility.Visible)
					|| (column is DataGridTemplateColumn && !String.IsNullOrEmpty(column.SortMemberPath)))
				{
					sb.Append(Lang.T(column.Header.ToString()));
					sb.Append(delimiter);
				}
			}
			// Every line, the header included, ends with a tab before the CRLF.
			sb.Append("\r\n");

			//BODY
			foreach (var item in itemsSource)
			{
				foreach (var column in grid.Columns)
				{
					if (column is DataGridBoundColumn && (Visibility) column.Visibility == Visibility.Visible)
					{
						binding = (Binding) ((DataGridBoundColumn) column).Binding;
						value = binding.Path.Path;
						prop = null;
						object result = item;
						// Walks dotted paths one property at a time: for "Team.Name" the item's
						// Team is read, then that object's Name. A null along the way keeps the
						// result null for the remaining segments.
						foreach (var path in value.Split('.'))
						{
							if (result != null)
							{
								var type = result.GetType();
								prop = type.GetProperty(path);
								if (prop != null)
									result = prop.GetValue(result, null);
							}
						}
						// A null cell is left empty but still takes its tab, so the rest of that row
						// stays under its headers.
						if (result != null)
						{
							sb.Append(result.ToString());
						}
						sb.Append(delimiter);
					}
					///On définit manuellement les colonnes qui sont des DataGridTemplateColumn
					else if (column is DataGridTemplateColumn && !String.IsNullOrEmpty(column.SortMemberPath))
					{
						var player = item as SqlPlayer;
						// Items that are not SqlPlayer export as "-", and the color filled in by
						// the lookup is not used.
						var result = "-";
						Color col = Colors.Black;
						if (player != null)
							ServerData.Instance.PlayerTypeTable.GetCharacteristicNotation(player,
								column.SortMemberPath, ref result, ref col, isLetterNotation);
						sb.Append(result.ToString(CultureInfo.InvariantCulture));
						sb.Append(delimiter);
					}
				}
				sb.Append("\r\n");
			}
			return sb.ToString();
		}

		/// <summary>
		/// Same layout as the player export, but template columns are skipped and headers are
		/// written as they are.
		/// </summary>
		public static string ExportDataGrid(DataGrid grid)
		{
			var value = String.Empty;
			PropertyInfo prop = null;
			Binding binding = null;

			var sb = new StringBuilder();
			var itemsSource = grid.ItemsSource;
			string delimiter = "\t";

			if (itemsSource == null)
				return "";

			// Header
			foreach (var column in grid.Columns)
			{
				if (column is DataGridBoundColumn && (Visibility) column.Visibility == Visibility.Visible)
				{
					sb.Append(column.Header.ToString());
					sb.Append(delimiter);
				}
			}
			sb.Append("\r\n");

			// Body
			foreach (var item in itemsSource)
			{
				foreach (var column in grid.Columns)
				{
					if (column is DataGridBoundColumn && (Visibility) column.Visibility == Visibility.Visible)
					{
						binding = (Binding) ((DataGridBoundColumn) column).Binding;
						value = binding.Path.Path;
						prop = null;
						object result = item;
						foreach (var path in value.Split('.'))
						{
							if (result != null)
							{
								var type = result.GetType();
								prop = type.GetProperty(path);
								if (prop != null)
									result = prop.GetValue(result, null);
							}
						}
						if (result != null)
						{
							sb.Append(result.ToString());
						}
						sb.Append(delimiter);
					}
				}
				sb.Append("\r\n");
			}
			return sb.ToString();
		}
	}
}
