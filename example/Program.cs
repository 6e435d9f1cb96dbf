/*
 * Prints resource texts: a property, a formatted message, a lookup by key, then a text after
 * switching Resources.Culture to German.
 */
using System;
using System.Globalization;
using Vividl.Properties;

Console.WriteLine("Menu:    " + Resources.MainWindow_MenuDownloadAll);
Console.WriteLine("Message: " + string.Format(Resources.MainWindow_CountFailedFetches, 3));
Console.WriteLine("By key:  " + Resources.ResourceManager.GetString("SettingsWindow_Title"));
Resources.Culture = new CultureInfo("de-DE");
Console.WriteLine("de-DE:   " + Resources.Cancel);
