// Stand-in for the ActiveDs COM interop assembly (Interop.ActiveDs, from activeds.tlb): the ADSI
// interfaces that GalneTro casts a DirectoryEntry's NativeObject to. Only Windows' ADSI provides
// objects behind them; here nothing implements them, so the cast fails where ADSI is absent.
using System.Collections;

namespace ActiveDs
{
    public interface IADs
    {
        string Name { get; }
    }

    public interface IADsUser : IADs
    {
    }

    public interface IADsMembers : IEnumerable
    {
    }

    public interface IADsGroup : IADs
    {
        IADsMembers Members();
    }
}
