namespace RALBEREN.CodeData.Defibrillator.Communications.Transfer.Exceptions
{
    // The clients name this namespace for their exceptions; UnsuccessfulTransferException stays
    // in ...Transfer, where its callers find it.
}
