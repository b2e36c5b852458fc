/*
 * Names the roots an Xcode project path can be relative to.
 */
namespace UnityEditor.iOS.Xcode
{
public 
enum PBXSourceTree
{
    Absolute, Group, Build, Developer, Sdk, Source
}


} // UnityEditor.iOS.Xcode
