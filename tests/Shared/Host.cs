using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// Runs the program's forms inside the test process, each on its own STA thread with its own
/// message loop, as Program.Main would, and reads their settings from this assembly's config
/// (the program's App.config).
/// </summary>
static class Host
{
    public static T Abrir<T>(Func<T> criar) where T : Form
    {
        Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
        T form = null;
        var aberto = new ManualResetEvent(false);
        var t = new Thread(() =>
        {
            form = criar();
            form.Shown += (s, e) => aberto.Set();
            Application.Run(form);
        });
        t.SetApartmentState(ApartmentState.STA);
        t.IsBackground = true;
        t.Start();
        if (!aberto.WaitOne(60000)) throw new TimeoutException("form did not open");
        return form;
    }

    public static void Fechar(Form form)
    {
        try { if (!form.IsDisposed) form.Invoke(new Action(form.Close)); } catch (ObjectDisposedException) { }
    }

    /// <summary>Changes one appSettings value of this process, as an edited App.config would.</summary>
    public static void Config(string chave, string valor)
    {
        NameValueCollection settings = ConfigurationManager.AppSettings;
        PropertyInfo readOnly = typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.Instance | BindingFlags.NonPublic);
        readOnly.SetValue(settings, false);
        settings[chave] = valor;
        // Mono builds AppSettings anew from its cached Configuration on every read: change it there.
        PropertyInfo sistema = typeof(ConfigurationManager).GetProperty("ConfigurationSystem", BindingFlags.Static | BindingFlags.NonPublic);
        if (sistema == null) return;
        object cs = sistema.GetValue(null);
        Configuration cfg = (Configuration)cs.GetType().GetProperty("Configuration", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(cs);
        cfg.AppSettings.Settings[chave].Value = valor;
    }

    public static bool Esperar(Func<bool> condicao, int ms = 10000)
    {
        for (int i = 0; i < ms / 50; i++)
        {
            if (condicao()) return true;
            Thread.Sleep(50);
        }
        return condicao();
    }

    public static object Campo(object o, string nome)
    {
        return o.GetType().GetField(nome, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
    }

    /// <summary>Reads a control's property on its own UI thread.</summary>
    public static object NaTela(Control c, Func<object> ler)
    {
        return c.Invoke(ler);
    }
}
