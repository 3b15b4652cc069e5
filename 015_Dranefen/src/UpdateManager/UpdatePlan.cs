using System;
using System.Collections.Generic;
using Dranefen.Update;

namespace UpdateManager;

internal sealed class UpdatePlan
{
    private List<VersionObjectChange> objects;
    private ProductVersion currentVersion;
    private ProductVersion targetVersion;
    private UpdateType updateType;
    private ApplicationLocations applicationLocations;

    public UpdatePlan(ApplicationLocations applicationLocations, ProductVersion currentVersion, ProductVersion targetVersion)
    {
        this.applicationLocations = applicationLocations;
        this.currentVersion = currentVersion;
        this.targetVersion = targetVersion;

        int comparison = this.targetVersion.Version.CompareTo(this.currentVersion.Version);
        if (comparison == 0)
        {
            throw new ArgumentException(TextCodec.DecodeBase64(""));
        }
        if (comparison > 0)
        {
            this.updateType = UpdateType.Upgrade;
        }
        else
        {
            this.updateType = UpdateType.Downgrade;
        }

        if (currentVersion.Version.CompareTo(targetVersion.MinimumVersionRequired) < 0)
        {
            throw new Exception(TextCodec.DecodeBase64("UwBvAHUAcgBjAGUAIAB2AGUAcgBzAGkAbwBuACAAaQBzACAAbABvAHcAZQByACAAdABoAGEAbgAgAHQAaABlACAAbQBpAG4AaQBtAHUAbQAgAHIAZQBxAHUAaQByAGUAZAAgAGIAeQAgAHQAYQByAGcAZQB0ACAAdgBlAHIAcwBpAG8AbgA="));
        }

        this.objects = new List<VersionObjectChange>();

        this.ResolveFilePaths(currentVersion.Content.Files);
        this.ResolveRegistryValues(currentVersion.Content.Registry);
        this.ResolveCommandPaths(currentVersion.PreprocessCommands);
        this.ResolveCommandPaths(currentVersion.PostprocessCommands);

        this.ResolveFilePaths(targetVersion.Content.Files);
        this.ResolveRegistryValues(targetVersion.Content.Registry);
        this.ResolveCommandPaths(targetVersion.PreprocessCommands);
        this.ResolveCommandPaths(targetVersion.PostprocessCommands);

        this.objects.Clear();
        this.CompareObjects(this.objects, currentVersion.Content.Files, targetVersion.Content.Files);
        this.CompareObjects(this.objects, currentVersion.Content.Registry, targetVersion.Content.Registry);
    }

    public ProductVersion CurrentVersion
    {
        get { return this.currentVersion; }
    }

    public static UpdatePlan CreateFromEmpty(ApplicationLocations applicationLocations, ProductVersion targetVersion)
    {
        return new UpdatePlan(applicationLocations, new ProductVersion(targetVersion.ProductName, SerializableVersion.Empty), targetVersion);
    }

    private void ResolveCommandPaths(ExternalCommand[] commands)
    {
        ExternalCommand[] externalCommand = commands;
        for (int i = 0; i < externalCommand.Length; i++)
        {
            ExternalCommand externalCommand2 = externalCommand[i];
            LocationResolver.ResolvePath(this.applicationLocations, ref externalCommand2.Filename);
        }
    }

    private void ResolveRegistryValues(VersionRegistryValue[] values)
    {
        VersionRegistryValue[] array = values;
        for (int i = 0; i < array.Length; i++)
        {
            VersionRegistryValue versionRegistryValue = array[i];
            LocationResolver.ResolvePath(this.applicationLocations, ref versionRegistryValue.Value);
        }
    }

    private void ResolveFilePaths(VersionFile[] files)
    {
        VersionFile[] array = files;
        for (int i = 0; i < array.Length; i++)
        {
            VersionFile versionFile = array[i];
            LocationResolver.ResolvePath(this.applicationLocations, ref versionFile.LocalPath);
        }
    }

    private void CompareObjects(IList<VersionObjectChange> objects, IVersionComparable[] oldObjects, IVersionComparable[] newObjects)
    {
        IVersionComparable[] array = oldObjects;
        IVersionComparable[] array2 = newObjects;
        Array.Sort<IVersionComparable>(array);
        Array.Sort<IVersionComparable>(array2);
        int num = 0;
        int num2 = 0;
        while (num < array.Length && num2 < array2.Length)
        {
            string id = array[num].Id;
            IVersionComparable versionComparable = array2[num2];
            int num3 = id.CompareTo(versionComparable.Id);
            if (num3 == 0)
            {
                if (array2[num2].CompareVersionTo(array[num]) == 0)
                {
                    objects.Add(new VersionObjectChange(array[num], VersionObjectState.Unchanged));
                }
                else
                {
                    objects.Add(new VersionObjectChange(array2[num2], VersionObjectState.Modified));
                }
                num++;
                num2++;
                continue;
            }
            if (num3 >= 0)
            {
                objects.Add(new VersionObjectChange(array2[num2], VersionObjectState.Added));
                num2++;
                continue;
            }
            objects.Add(new VersionObjectChange(array[num], VersionObjectState.Deleted));
            num++;
        }
        while (num < array.Length)
        {
            objects.Add(new VersionObjectChange(array[num], VersionObjectState.Deleted));
            num++;
        }
        while (num2 < array2.Length)
        {
            objects.Add(new VersionObjectChange(array2[num2], VersionObjectState.Added));
            num2++;
        }
    }

    public List<VersionObjectChange> Objects
    {
        get { return this.objects; }
    }

    public UpdateType UpdateType
    {
        get { return this.updateType; }
    }

    public ApplicationLocations ApplicationLocations
    {
        get { return this.applicationLocations; }
    }

    public string ProductName
    {
        get { return this.currentVersion.ProductName; }
    }

    public ProductVersion TargetVersion
    {
        get { return this.targetVersion; }
    }
}
