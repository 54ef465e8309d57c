namespace Draverio.Common.Programs.STLs
{
}
