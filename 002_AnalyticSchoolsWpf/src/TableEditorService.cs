/*
 * Gives table editor windows for TClass the single-window behavior of SingleWindowService, adding
 * no members of its own.
 */
using System.Windows;
using Analytic.Engine;

namespace Analytic.Schools.Wpf;


public class TableEditorService<TClass, TWindowClass> : SingleWindowService<TWindowClass>, ITableEditorService<TClass>
	where TWindowClass : Window {

	public TableEditorService(SimpleFactory<TWindowClass> windowFactory)
		: base(windowFactory)
		=> WindowFactory = windowFactory;
}
