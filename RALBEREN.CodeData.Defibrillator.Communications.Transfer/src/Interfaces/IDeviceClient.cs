/*
 * Defines what a device client offers: listing available cases, downloading a case or its audio by
 * case id, and fetching numerics, all asynchronously and disposably.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using RALBEREN.CodeData.Defibrillator.Communications.Transfer.Entities;

namespace RALBEREN.CodeData.Defibrillator.Communications.Transfer.Interfaces
{
    public interface IDeviceClient: IDisposable
    {

        Task<List<XCaseCatalogItem>> GetAvailableCases();

        Task<GetFileResponse> GetCase(string caseId);

        Task<GetFileResponse> GetCaseAudio(string caseId);

        Task<GetFileResponse> GetNumerics();
    }
}
