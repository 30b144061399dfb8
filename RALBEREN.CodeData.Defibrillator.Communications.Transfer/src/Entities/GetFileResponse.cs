/*
 * Pairs a returned file's content stream with its file name.
 */
using System.IO;

namespace RALBEREN.CodeData.Defibrillator.Communications.Transfer.Entities
{
    public class GetFileResponse
    {
        public Stream FileStream { get; set; }

        public string FileName { get; set; }
    }
}
