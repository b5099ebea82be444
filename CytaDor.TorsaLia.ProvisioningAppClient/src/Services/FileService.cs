/*
 * Wraps the WPF open and save file dialogs, running them through the application dispatcher so
 * callers on other threads can await them. A cancelled dialog makes OpenFile return null and makes
 * SaveFile write nothing. The byte overload also reports whether it wrote and which path was
 * chosen, which the updater relies on before it launches the installer.
 */
using alroZa.Core.IoC;

using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;

using Microsoft.Win32;

using System.Windows;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Services;

[RegisterAsGlobalSingleton]
public class FileService : IFileService
{
    public async Task<string?> OpenFile(string? filter = null, bool multiselect = false)
    {
        // With Multiselect on, only FileName is returned, which is the first of the selected
        // files.
        return await Application.Current.Dispatcher.InvokeAsync(() =>
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Multiselect = multiselect,
                Filter = filter
            };

            // ShowDialog returns bool?, and both false and null count as cancellation.
            if (openFileDialog.ShowDialog() != true)
            {
                return null;
            }

            return openFileDialog.FileName;
        });
    }

    public async Task SaveFile(string content, string filename, string? defaultExt = null, string? filter = null)
    {
        string? fileName = await ShowSaveFileDialogAsync(filename, defaultExt, filter);

        if (!string.IsNullOrEmpty(fileName))
        {
            // An existing file at the chosen path is overwritten.
            await File.WriteAllTextAsync(fileName, content);
        }
    }

    public async Task<(bool, string?)> SaveFile(byte[] content, string filename, string? defaultExt = null, string? filter = null)
    {
        var selectedPath = await ShowSaveFileDialogAsync(filename, defaultExt, filter);

        if (!string.IsNullOrEmpty(selectedPath))
        {
            await File.WriteAllBytesAsync(selectedPath, content);
            return (true, selectedPath);
        }

        return (false, null);
    }

    private async Task<string?> ShowSaveFileDialogAsync(string filename, string? defaultExt, string? filter)
    {
        return await Application.Current.Dispatcher.InvokeAsync(() =>
        {
            var saveFileDialog = new SaveFileDialog
            {
                Filter = filter,
                DefaultExt = defaultExt,
                FileName = filename
            };

            if (saveFileDialog.ShowDialog() != true)
            {
                return null;
            }

            return saveFileDialog.FileName;
        });
    }
}
