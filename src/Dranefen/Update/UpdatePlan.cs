/*
 * Works out how an installed product version differs from a target version. The constructor sorts
 * the move into an upgrade or a downgrade, and it refuses equal versions and any current version
 * below the target's minimum. It then resolves the file, registry and command paths of both
 * versions through LocationResolver. Finally it merges the sorted file and registry items of both
 * versions into Objects, which UpdateThreadManager later reads along with TargetVersion and
 * ApplicationLocations.
 */
using System;
using System.Collections.Generic;

namespace Dranefen.Update;

internal sealed class UpdatePlan
{
    /// <summary>
    /// Filled by the constructor with one entry per Id found in either version: file entries first,
    /// then registry entries.
    /// </summary>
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

        // A positive result (target newer than current) makes an upgrade, and a negative one makes
        // a downgrade.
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

        // With a target minimum of 2.0 and an installed 1.5, the comparison is negative and no
        // plan is built.
        if (currentVersion.Version.CompareTo(targetVersion.MinimumVersionRequired) < 0)
        {
            throw new Exception(TextCodec.DecodeBase64("UwBvAHUAcgBjAGUAIAB2AGUAcgBzAGkAbwBuACAAaQBzACAAbABvAHcAZQByACAAdABoAGEAbgAgAHQAaABlACAAbQBpAG4AaQBtAHUAbQAgAHIAZQBxAHUAaQByAGUAZAAgAGIAeQAgAHQAYQByAGcAZQB0ACAAdgBlAHIAcwBpAG8AbgA="));
        }

        this.objects = new List<VersionObjectChange>();

        // Paths are rewritten in place on both versions before the diff, so the items stored in
        // Objects and the commands run later already carry resolved paths.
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

    /// <summary>
    /// Models a fresh install by pairing the target with a current version of the same product name
    /// whose Version is SerializableVersion.Empty.
    /// </summary>
    public static UpdatePlan CreateFromEmpty(ApplicationLocations applicationLocations, ProductVersion targetVersion)
    {
        return new UpdatePlan(applicationLocations, new ProductVersion(targetVersion.ProductName, SerializableVersion.Empty), targetVersion);
    }

    private void ResolveCommandPaths(ExternalCommand[] commands)
    {
        for (int i = 0; i < commands.Length; i++)
        {
            ExternalCommand command = commands[i];
            // The resolver rewrites the field through the ref parameter; registry values and file
            // local paths below use the same pattern.
            LocationResolver.ResolvePath(this.applicationLocations, ref command.Filename);
        }
    }

    private void ResolveRegistryValues(VersionRegistryValue[] values)
    {
        for (int i = 0; i < values.Length; i++)
        {
            VersionRegistryValue registryValue = values[i];
            LocationResolver.ResolvePath(this.applicationLocations, ref registryValue.Value);
        }
    }

    private void ResolveFilePaths(VersionFile[] files)
    {
        for (int i = 0; i < files.Length; i++)
        {
            VersionFile file = files[i];
            LocationResolver.ResolvePath(this.applicationLocations, ref file.LocalPath);
        }
    }

    /// <summary>
    /// Merge walk over two sorted arrays, which assumes Array.Sort orders items the way
    /// Id.CompareTo does; Array.Sort reorders the versions' own arrays in place. Example: old Ids
    /// a, b, d and new Ids b, c, d give a Deleted, b Unchanged or Modified, c Added, and d
    /// Unchanged or Modified.
    /// </summary>
    private void CompareObjects(IList<VersionObjectChange> objects, IVersionComparable[] oldObjects, IVersionComparable[] newObjects)
    {
        Array.Sort<IVersionComparable>(oldObjects);
        Array.Sort<IVersionComparable>(newObjects);
        int oldIndex = 0;
        int newIndex = 0;
        while (oldIndex < oldObjects.Length && newIndex < newObjects.Length)
        {
            string oldId = oldObjects[oldIndex].Id;
            IVersionComparable newObject = newObjects[newIndex];
            int comparison = oldId.CompareTo(newObject.Id);
            if (comparison == 0)
            {
                // When the Ids match, an unchanged item is recorded with the old object and a
                // changed one with the new object, which is the one the updater later downloads.
                if (newObjects[newIndex].CompareVersionTo(oldObjects[oldIndex]) == 0)
                {
                    objects.Add(new VersionObjectChange(oldObjects[oldIndex], VersionObjectState.Unchanged));
                }
                else
                {
                    objects.Add(new VersionObjectChange(newObjects[newIndex], VersionObjectState.Modified));
                }
                oldIndex++;
                newIndex++;
                continue;
            }
            // The old Id sorts after the new one, so the new item has no counterpart in the old
            // version.
            if (comparison >= 0)
            {
                objects.Add(new VersionObjectChange(newObjects[newIndex], VersionObjectState.Added));
                newIndex++;
                continue;
            }
            objects.Add(new VersionObjectChange(oldObjects[oldIndex], VersionObjectState.Deleted));
            oldIndex++;
        }
        // Leftovers in either array have no match: the old version's leftovers are deleted and the
        // new version's are added.
        while (oldIndex < oldObjects.Length)
        {
            objects.Add(new VersionObjectChange(oldObjects[oldIndex], VersionObjectState.Deleted));
            oldIndex++;
        }
        while (newIndex < newObjects.Length)
        {
            objects.Add(new VersionObjectChange(newObjects[newIndex], VersionObjectState.Added));
            newIndex++;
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
