// Stand-in for the knowledge-base core server (which can't be had here): an IService that does
// its look-ups on a small JSON knowledge base, such as kb.json beside this file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using EvlaVo.Interface;
using EvlaVo.Interface.DataProviderLegacy;
using UMKBCoreAPI.Models.Api.Responses;
using UMKBCoreAPI.Models.Api.Responses.Anj;
using UMKBCoreAPI.Models.Api.Responses.Pars;
using UMKBCoreAPI.Models.Api.Responses.Umkb;
using UMKBCoreAPI.Models.DataBase;

namespace UmkbCore
{
    public class KnowledgeBaseCore : IService
    {
        private const ushort UnitLib = 56;

        private readonly KnowledgeBase kb;

        /// <summary>
        /// Reads the knowledge base at path: concepts, units (library 56), value tables by a
        /// parameter's long id, and links between two long ids.
        /// </summary>
        public KnowledgeBaseCore(string path)
        {
            kb = JsonSerializer.Deserialize<KnowledgeBase>(File.ReadAllText(path),
                new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            foreach (var table in kb.Tables)
            {
                foreach (var cell in table.Cells)
                {
                    cell.MasterId = table.Param / 10000;
                    cell.Lib = (ushort)(table.Param % 10000);
                }
            }
        }

        public Task<ResponseSearchConceptList> SearchConceptListAsync(RequestApiSearchConceptList request)
        {
            var result = request.Texts.Select(text => kb.Concepts
                .Where(c => (request.Libs == null || request.Libs.Contains(c.Lib)) &&
                    string.Equals(c.Name, text, StringComparison.OrdinalIgnoreCase))
                .Select(c => new FoundConcept { Id = c.Id, Lib = c.Lib, Name = c.Name })
                .ToList()).ToList();
            return Task.FromResult(new ResponseSearchConceptList { Alert = Ok(), Result = result });
        }

        /// <summary>
        /// For each text, two fragments (the text as a whole, then what was found in it): the
        /// concept named in it (level 820), its first number (32) and the unit named in it (190).
        /// </summary>
        public Task<ResponseMeaningObjects> MeaningObjectsAsync(RequestApiMeaningObjects request)
        {
            var result = new List<List<MeaningFragment>>();
            foreach (var text in request.Texts)
            {
                var found = new List<MeaningItem>();
                var concept = NamedIn(text, kb.Concepts.Where(c => request.Libs == null || request.Libs.Contains(c.Lib)), c => c.Name);
                if (concept != null)
                {
                    found.Add(new MeaningItem { Level = 820, Id = BigId(concept.Id, concept.Lib), Name = concept.Name });
                }
                var number = Regex.Match(text, @"\d+(\.\d+)?");
                if (number.Success)
                {
                    found.Add(new MeaningItem { Level = 32, Val = number.Value });
                }
                var unit = NamedIn(text, kb.Units, u => u.Name);
                if (unit != null)
                {
                    found.Add(new MeaningItem { Level = 190, Id = BigId(unit.Id, UnitLib), Name = unit.Name });
                }
                result.Add(found.Count == 0 ? new List<MeaningFragment>() : new List<MeaningFragment>
                {
                    new MeaningFragment { MeaningObject = new List<MeaningItem>() },
                    new MeaningFragment { MeaningObject = found }
                });
            }
            return Task.FromResult(new ResponseMeaningObjects { Alert = Ok(), Result = result });
        }

        public Task<ResponseGetValue> GetValueAsync(RequestApiGetValue request)
        {
            var result = request.LongIds
                .Select(id => kb.Tables.FirstOrDefault(t => t.Param == id)?.Cells ?? new List<FieldsValue>())
                .ToList();
            return Task.FromResult(new ResponseGetValue { Alert = Ok(), Result = result });
        }

        /// <summary>
        /// The stored links between the ends of a requested couple, in either order.
        /// </summary>
        public Task<ResponseGetSemantic> GetGraphsBetweenAsync(RequestApiGetGraphsBetween request)
        {
            var graph = kb.Links
                .Where(l => request.Couples.Any(c =>
                    (c.IdA == l.A.ToString() && c.IdB == l.B.ToString()) ||
                    (c.IdA == l.B.ToString() && c.IdB == l.A.ToString())))
                .Select(l => new GraphLink { Id = l.Id, IdA = l.A, IdB = l.B })
                .ToList();
            var names = new Dictionary<ulong, string>();
            foreach (var link in graph)
            {
                var concept = kb.Concepts.FirstOrDefault(c => c.Id * 10000 + c.Lib == link.Id);
                if (concept != null)
                {
                    names[link.Id] = concept.Name;
                }
            }
            return Task.FromResult(new ResponseGetSemantic { Alert = Ok(), Graph = graph, Names = names });
        }

        /// <summary>
        /// GetSemanticAsync and GetNameAsync are not served in this stub and throw
        /// NotSupportedException, whereas the core server answers these requests, so only search,
        /// meaning analysis, value tables and links between couples work here.
        /// </summary>
        public Task<ResponseGetSemantic> GetSemanticAsync(RequestApiGetSemantic request)
        {
            throw new NotSupportedException();
        }

        public Task<ResponseGetName> GetNameAsync(RequestApiGetName request)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Every answer of this stub carries the fixed success code "200", so a failed alert from
        /// the core is never produced here.
        /// </summary>
        private static Alert Ok()
        {
            return new Alert { Code = "200" };
        }

        private static uint BigId(ulong id, ushort lib)
        {
            return (uint)(lib * 10000000ul + id);
        }

        /// <summary>
        /// The item with the longest name that stands in the text as a whole word, or null.
        /// </summary>
        private static T NamedIn<T>(string text, IEnumerable<T> items, Func<T, string> name) where T : class
        {
            return items
                .Where(i => Regex.IsMatch(text, @"(?<!\w)" + Regex.Escape(name(i)) + @"(?!\w)", RegexOptions.IgnoreCase))
                .OrderByDescending(i => name(i).Length)
                .FirstOrDefault();
        }

        private class KnowledgeBase
        {
            public List<Concept> Concepts { get; set; } = new List<Concept>();
            public List<Concept> Units { get; set; } = new List<Concept>();
            public List<Table> Tables { get; set; } = new List<Table>();
            public List<Link> Links { get; set; } = new List<Link>();
        }

        private class Concept
        {
            public ulong Id { get; set; }
            public ushort Lib { get; set; }
            public string Name { get; set; }
        }

        private class Table
        {
            public ulong Param { get; set; }
            public List<FieldsValue> Cells { get; set; }
        }

        private class Link
        {
            public ulong Id { get; set; }
            public ulong A { get; set; }
            public ulong B { get; set; }
        }
    }
}
