// Stand-in for the browser plug-in and Caliburn.Micro's view layer, in text. It creates the App as
// the plug-in would and raises Startup, prints each screen shown (again when a closing dialog
// uncovers it) with its actions, then reads commands from standard input until "quit":
//   Action or Action(arg, ...)   calls the target's method, as a button's Message.Attach would,
//                                unless its guard (the bool property Can<Action>) is false
//   Path = value                 sets a bound property; Path = Collection[i] sets it to that item,
//                                as a list's selection binding does
//   Path                         prints a value; a collection prints one line per item
// The target is the newest open dialog's model, else the root view model. Dialog answers are read
// from the same input. After each line the dispatcher runs until idle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using VS2ThemeEditor;

static class Program
{
    // The elements that the view would hold: the list bound to each collection, the media
    // elements by name.
    static readonly Dictionary<object, ListBox> lists = new Dictionary<object, ListBox>();
    static readonly Dictionary<string, MediaElement> mediaElements = new Dictionary<string, MediaElement>();
    static object shown;

    static void Main()
    {
        App app = new App();
        // The size of the plug-in on its page.
        app.Host.Content.ActualWidth = 1280;
        app.Host.Content.ActualHeight = 800;
        Run(app.RaiseStartup);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length > 0)
                Run(() => Execute(line.Trim()));
        }
    }

    static void Run(Action action)
    {
        try
        {
            action();
            Deployment.Current.Dispatcher.RunUntilIdle();
        }
        catch (Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            Console.WriteLine("error: " + e.Message);
        }
        PrintNewScreen();
    }

    static object Target
    {
        get
        {
            ChildWindow window = ChildWindow.OpenWindows.LastOrDefault();
            return window != null ? window.DataContext : ((FrameworkElement)Application.Current.RootVisual).DataContext;
        }
    }

    static void PrintNewScreen()
    {
        ChildWindow window = ChildWindow.OpenWindows.LastOrDefault();
        object screen = (object)window ?? Application.Current.RootVisual;
        if (screen == null || screen == shown)
            return;
        shown = screen;
        object model = Target;
        object title = window != null ? window.Title : (model as Caliburn.Micro.IHaveDisplayName)?.DisplayName;
        Console.WriteLine("== " + title + " ==");
        // A view that Caliburn could not find is a text that says so.
        if (window != null && window.Content is TextBlock missing)
            Console.WriteLine(missing.Text);
        var actions = model.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
            .Where(m => !m.IsSpecialName).Select(m => m.Name).Distinct();
        Console.WriteLine("actions: " + string.Join(", ", actions));
    }

    static void Execute(string line)
    {
        Match call = Regex.Match(line, @"^(\w+)\s*\((.*)\)$");
        int equals = line.IndexOf('=');
        if (call.Success)
            Invoke(call.Groups[1].Value, SplitArguments(call.Groups[2].Value));
        else if (equals > 0)
            SetPath(line.Substring(0, equals).Trim(), line.Substring(equals + 1).Trim());
        else if (Target.GetType().GetMethods().Any(m => m.Name == line))
            Invoke(line, new List<string>());
        else
            Print(Resolve(Target, line));
    }

    static List<string> SplitArguments(string text)
    {
        return text.Trim().Length == 0 ? new List<string>() : text.Split(',').Select(a => a.Trim()).ToList();
    }

    static void Invoke(string name, List<string> arguments)
    {
        object target = Target;
        // Caliburn disables the button of an action whose guard is false.
        PropertyInfo guard = target.GetType().GetProperty("Can" + name);
        if (guard != null && guard.PropertyType == typeof(bool) && !(bool)guard.GetValue(target))
        {
            Console.WriteLine(name + " is not enabled");
            return;
        }
        MethodInfo method = target.GetType().GetMethods()
            .FirstOrDefault(m => m.Name == name && (m.GetParameters().Length == arguments.Count || m.GetParameters().Length == arguments.Count + 1));
        if (method == null)
            throw new InvalidOperationException("no action " + name + " taking " + arguments.Count + " argument(s)");
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = new object[parameters.Length];
        object lastItem = null;
        object lastCollection = null;
        for (int i = 0; i < arguments.Count; i++)
        {
            Match item = Regex.Match(arguments[i], @"^(.+)\[(\d+)\]$");
            if (item.Success)
            {
                lastCollection = Resolve(target, item.Groups[1].Value);
                lastItem = ((IEnumerable)lastCollection).Cast<object>().ElementAt(int.Parse(item.Groups[2].Value));
                values[i] = lastItem;
            }
            else if (parameters[i].ParameterType == typeof(MediaElement))
                values[i] = MediaElementNamed(arguments[i]);
            else if (parameters[i].ParameterType == typeof(SizeChangedEventArgs))
            {
                string[] size = arguments[i].Split('x');
                values[i] = new SizeChangedEventArgs(new Size(), new Size(double.Parse(size[0], CultureInfo.InvariantCulture), double.Parse(size[1], CultureInfo.InvariantCulture)));
            }
            else
                values[i] = ConvertText(arguments[i].Trim('\''), parameters[i].ParameterType);
        }
        if (parameters.Length > arguments.Count && parameters[arguments.Count].IsOptional)
            values[arguments.Count] = parameters[arguments.Count].DefaultValue;
        else if (parameters.Length > arguments.Count)
        {
            // $source: the element that shows the item inside the list bound to its collection.
            if (lastCollection == null)
                throw new InvalidOperationException(name + " needs an item of a list, as Path[i]");
            values[parameters.Length - 1] = ListFor(lastCollection).ContainerFromItem(lastItem);
        }
        object result = method.Invoke(target, values);
        if (result is Task task && task.IsFaulted)
            throw task.Exception.InnerException;
        if (result != null && !(result is Task))
            Print(result);
    }

    static ListBox ListFor(object collection)
    {
        if (!lists.TryGetValue(collection, out ListBox list))
            lists[collection] = list = new ListBox { ItemsSource = (IEnumerable)collection };
        return list;
    }

    static MediaElement MediaElementNamed(string name)
    {
        if (!mediaElements.TryGetValue(name, out MediaElement element))
            mediaElements[name] = element = new MediaElement { Name = name };
        return element;
    }

    static object Resolve(object root, string path)
    {
        object value = root;
        foreach (string part in path.Split('.'))
        {
            Match item = Regex.Match(part, @"^(\w+)\[(\d+)\]$");
            string name = item.Success ? item.Groups[1].Value : part;
            PropertyInfo property = value?.GetType().GetProperty(name);
            if (property == null)
                throw new InvalidOperationException("no property " + name + " in " + path);
            value = property.GetValue(value);
            if (item.Success)
                value = ((IEnumerable)value).Cast<object>().ElementAt(int.Parse(item.Groups[2].Value));
        }
        return value;
    }

    static void SetPath(string path, string text)
    {
        int dot = path.LastIndexOf('.');
        object owner = dot < 0 ? Target : Resolve(Target, path.Substring(0, dot));
        string name = path.Substring(dot + 1);
        PropertyInfo property = owner?.GetType().GetProperty(name);
        if (property == null || !property.CanWrite)
            throw new InvalidOperationException("no settable property " + path);
        // Collection[i]: the item, as a list's selection binding sets it.
        object value = Regex.IsMatch(text, @"\[\d+\]$") ? Resolve(Target, text) : ConvertText(text, property.PropertyType);
        property.SetValue(owner, value);
    }

    static object ConvertText(string text, Type type)
    {
        Type underlying = Nullable.GetUnderlyingType(type);
        if (text == "null" && (underlying != null || !type.IsValueType))
            return null;
        type = underlying ?? type;
        if (type == typeof(string) || type == typeof(object))
            return text;
        if (type.IsEnum)
            return Enum.Parse(type, text);
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static void Print(object value)
    {
        if (value is IEnumerable items && !(value is string))
        {
            foreach (object item in items)
                Console.WriteLine(item?.GetType().GetProperty("Name")?.GetValue(item) ?? item);
        }
        else
            Console.WriteLine(value ?? "null");
    }
}
