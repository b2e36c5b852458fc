/*
 * Names the kinds an Xcode project file can be sorted into.
 */
namespace UnityEditor.iOS.Xcode
{
internal
enum PBXFileType
{
    NotBuildable, Framework, Source, Resource, CopyFile,
}
} // UnityEditor.iOS.Xcode
