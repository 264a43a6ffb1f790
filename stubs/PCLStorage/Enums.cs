// Stands in for PCLStorage (not served): the option and result enums that callers name.
namespace PCLStorage
{
	public enum CreationCollisionOption
	{
		GenerateUniqueName,
		ReplaceExisting,
		FailIfExists,
		OpenIfExists
	}

	public enum FileAccess
	{
		Read,
		ReadAndWrite
	}

	public enum ExistenceCheckResult
	{
		NotFound,
		FileExists,
		FolderExists
	}
}
