# Stand-in for the Ccard loyalty server, for running and testing SoftPosNoRel on this machine.
# It serves only the paths the program posts to, keeps its state in memory and computes each
# reply from that state and the request. Seed data comes from ccard_seed.json beside this file.
# Usage: python3 stubs/ccard_server.py [port]   (8585 when none is given; 127.0.0.1 only)
import json
import os
import random
import sys
import threading
import uuid
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "ccard_seed.json"), encoding="utf-8") as seed_file:
    SEED = json.load(seed_file)

ORG = SEED["organization"]
BRANCHES = SEED["branches"]
CASHIER = SEED["user"]
REWARD_PERCENT = SEED["rewardPercent"]

lock = threading.Lock()
tickets = set()
sessions = {}      # session string -> POS serial
persons = {}       # personId -> person fields
users = {}         # username -> password of the users made for card holders
balances = {}      # rewardBalanceId -> {personId, left, transactionId}
gift_cards = {card["number"]: card["balance"] for card in SEED["giftCards"]}
transactions = {}  # transactionMasterId -> stored sale or return
counters = {"person": 0, "balance": 0, "transaction": 0}

PERSON_COLUMNS = ["personId", "firstName", "lastName", "mobileNumber", "ccardNumber", "ccardPassword",
                  "RefPersonInvitationCode", "sex", "birthDate"]


def next_id(kind):
    counters[kind] += 1
    return counters[kind]


def ok(result, count=None):
    return {"done": True, "result": result, "resultCountAll": count, "errorCode": None, "errorDesc": None,
            "errorTrace": None}


def fail(code, desc, trace=None, count=None):
    return {"done": False, "result": None, "resultCountAll": count, "errorCode": code, "errorDesc": desc,
            "errorTrace": trace}


def number(value):
    try:
        return float(value)
    except (TypeError, ValueError):
        return 0.0


def plain(value):
    return int(value) if float(value).is_integer() else value


def table(rows):
    """A table as the program reads it with DataSet.ReadXml: root <vector>, one element a row."""
    body = "".join("<row>" + "".join("<%s>%s</%s>" % (k, escape(str(v)), k) for k, v in row.items()) + "</row>"
                   for row in rows)
    return "<vector>" + body + "</vector>"


def detail_rows(xml_text):
    """The rows of a creditDetail the program sends back, each a dict of its columns."""
    if not xml_text:
        return []
    return [{col.tag: (col.text or "") for col in row} for row in ET.fromstring(xml_text)]


def branch_of_serial(serial):
    return next((b for b in BRANCHES if serial in b["posSerials"]), None)


def person_row(person):
    return {col: person.get(col, "") for col in PERSON_COLUMNS}


def login_reply(serial):
    branch = branch_of_serial(serial)
    ticket = uuid.uuid4().hex
    tickets.add(ticket)
    session = next((s for s, v in sessions.items() if v == serial), None)
    return {"userInfo": {"ticket": ticket}, "organizationId": ORG["id"], "branchId": branch["id"],
            "sessionString": session, "pos": {"serial": serial, "organization": {"name": branch["name"]}}}


def pos_login(req):
    if req.get("username") != CASHIER["username"] or req.get("password") != CASHIER["password"]:
        return fail("BAD_PASSWORD", "نام کاربری یا رمز عبور اشتباه است")
    serial = req.get("posSerial")
    if branch_of_serial(serial) is None:
        return fail("IS_NULL", "سریال پوز یافت نشد")
    for old in [s for s, v in sessions.items() if v == serial]:
        del sessions[old]
    sessions[uuid.uuid4().hex] = serial
    return ok(login_reply(serial))


def pos_login_by_session(req):
    if req.get("username") != CASHIER["username"] or req.get("password") != CASHIER["password"]:
        return fail("BAD_PASSWORD", "نام کاربری یا رمز عبور اشتباه است")
    serial = sessions.get(req.get("sessionString"))
    if serial is None:
        return fail("IS_NULL", "نشست پوز یافت نشد")
    return ok(login_reply(serial))


def organization_childs(req):
    if str(req.get("organizationId")) != str(ORG["id"]):
        return fail("IS_NULL", "organization not found")
    return ok(table([{"organizationId": b["id"], "name": b["name"]} for b in BRANCHES]), len(BRANCHES))


def find_by_card(req):
    found = [p for p in persons.values() if p["ccardNumber"] == req.get("ccardNumber")
             and p["organizationId"] == str(req.get("organizationId"))]
    if not found:
        return fail("IS_NULL", "person not found")
    return ok(table([person_row(found[0])]), 1)


def find_by_mobile(req):
    found = [p for p in persons.values() if p["mobileNumber"] == req.get("mobileNumber") and p["ccardNumber"]
             and p["organizationId"] == str(req.get("organizationId"))]
    if not found:
        return fail("IS_NULL", "person not found", count=0)
    return ok(table([person_row(p) for p in found]), len(found))


def assign_card(req):
    card = req.get("ccardNumber")
    held = {p["ccardNumber"] for p in persons.values()}
    if not card:  # none given: the server issues a number that no person holds
        card = next(str(n) for n in range(6 * 10 ** 15 + 1, 10 ** 16) if str(n) not in held)
    if card in held:
        return fail("DUPLICATE", "ccard is assigned already")
    person_id = next_id("person")
    password = "%06d" % random.randint(0, 999999)
    persons[person_id] = {"personId": person_id, "ccardNumber": card, "ccardPassword": password,
                          "organizationId": str(req.get("organizationId")), "mobileNumber": req.get("mobileNumber", ""),
                          "firstName": req.get("firstName", ""), "lastName": req.get("lastName", ""),
                          "sex": req.get("sex", ""), "birthDate": req.get("birthDate", ""),
                          "RefPersonInvitationCode": req.get("refInvitationCode", "")}
    users[req.get("mobileNumber", "")] = password
    return ok(person_id)


def person_of(req):
    try:
        return persons.get(int(req.get("personId")))
    except (TypeError, ValueError):
        return None


def update_person(req):
    person = person_of(req)
    if person is None:
        return fail("IS_NULL", "person not found")
    for key in ("ccardNumber", "mobileNumber", "firstName", "lastName", "sex", "birthDate"):
        if req.get(key) or key != "ccardNumber":  # no card number given: the person keeps the card held
            person[key] = req.get(key, "")
    return ok(person["personId"])


def credit_balance(req):
    person = person_of(req)
    rows = [{"rewardBalanceId": bid, "creditAmount": plain(b["left"]), "usedAmount": 0}
            for bid, b in balances.items() if person is not None and b["personId"] == person["personId"] and b["left"] > 0]
    if not rows:
        return fail("IS_NULL", "no reward balance is found")
    return ok(table(rows), len(rows))


def pay_by_credit(req):
    person = person_of(req)
    taken = []
    for row in detail_rows(req.get("creditDetail")):
        used = number(row.get("usedAmount"))
        if used <= 0:
            continue
        balance = balances.get(int(number(row.get("rewardBalanceId"))))
        if balance is None or person is None or balance["personId"] != person["personId"]:
            return fail("IS_NULL", "reward balance does not belong to this person")
        if used > balance["left"]:
            return fail("UNKNOWN", "used amount is more than the credit left")
        taken.append((balance, used))
    for balance, used in taken:
        balance["left"] -= used
    return ok(plain(sum(used for _, used in taken)))


def gift_balance(req):
    card = req.get("giftCardNumber")
    if card not in gift_cards:
        return fail("IS_NULL", "gift card not found")
    return ok(table([{"giftCardNumber": card, "creditAmount": plain(gift_cards[card]), "usedAmount": 0}]), 1)


def pay_by_gift(req):
    card = req.get("giftCardNumber")
    if card not in gift_cards:
        return fail("IS_NULL", "gift card not found")
    used = sum(number(row.get("usedAmount")) for row in detail_rows(req.get("creditDetail")))
    if used > gift_cards[card]:
        return fail("UNKNOWN", "used amount is more than the gift credit left")
    gift_cards[card] -= used
    return ok(plain(used))


def stored(source_db_id, branch_id, event_type_id):
    return [t for t in transactions.values() if t["sourceDbId"] == source_db_id
            and t["branchId"] == str(branch_id) and t["eventTypeId"] == str(event_type_id)]


def find_duplicate(req):
    return ok(None, len(stored(req.get("sourceDbId"), req.get("organizationId"), req.get("eventTypeId"))))


def add_invoice(req):
    if stored(req.get("sourceDbId"), req.get("organizationId"), req.get("eventTypeId")):
        return fail("DUPLICATE", "invoice is stored already")
    person = person_of(req) or next((p for p in persons.values()
                                     if req.get("ccardNumber") and p["ccardNumber"] == req.get("ccardNumber")), None)
    transaction_id = next_id("transaction")
    paid = number(req.get("totalPrice")) - number(req.get("creditAmount"))
    transactions[transaction_id] = {"sourceDbId": req.get("sourceDbId"), "branchId": str(req.get("organizationId")),
                                    "eventTypeId": str(req.get("eventTypeId")), "paid": paid,
                                    "eventAmount": number(req.get("eventAmount")), "rewardBalanceId": None}
    reward = paid * REWARD_PERCENT / 100
    if person is not None and reward > 0:
        balance_id = next_id("balance")
        balances[balance_id] = {"personId": person["personId"], "left": reward, "transactionId": transaction_id}
        transactions[transaction_id]["rewardBalanceId"] = balance_id
    return ok(transaction_id)


def add_reject(req):
    sales = stored(req.get("sourceDbReferenceId"), req.get("referenceBranchId"), 1000)
    if not sales:
        return fail("IS_NULL", "invoice not found")
    sale = sales[0]
    transaction_id = next_id("transaction")
    transactions[transaction_id] = {"sourceDbId": req.get("sourceDbId"), "branchId": str(req.get("organizationId")),
                                    "eventTypeId": "1001", "eventAmount": number(req.get("eventAmount")),
                                    "sale": sale, "paid": 0, "rewardBalanceId": None}
    if sale["rewardBalanceId"] is not None:
        balances[sale["rewardBalanceId"]]["left"] = 0
    return ok(transaction_id)


def reject_payed_value(req):
    reject = transactions.get(int(number(req.get("transactionMasterId"))))
    if reject is None or "sale" not in reject:
        return fail("IS_NULL", "return not found")
    return ok(plain(min(reject["eventAmount"], reject["sale"]["paid"])))


ROUTES = {
    "/pos/posLogin": pos_login,
    "/pos/posLoginBySessionString": pos_login_by_session,
    "/organization/findAllOrganizationChilds": organization_childs,
    "/person/findPersonByCcardNoOnOrganization": find_by_card,
    "/person/findPersonByMobileNoHaveCcard": find_by_mobile,
    "/ccardNA/AssignCcardWithPersonPropertyWithUserCcardPass": assign_card,
    "/person/updatePersonPublicAttr": update_person,
    "/rewardBalance/getCreditBalance": credit_balance,
    "/reward/payInvoiceByCredit": pay_by_credit,
    "/giftCard/getGiftCreditBalance": gift_balance,
    "/giftCard/payInvoiceByGiftCredit": pay_by_gift,
    "/vwEventTransactionService/findDuplicateTransaction": find_duplicate,
    "/transactionMasterService/addInvoiceByDetail": add_invoice,
    "/transactionMasterService/addRejectByDetailByInvoiceBranchId": add_reject,
    "/transactionMasterService/getRejectPayedValue": reject_payed_value,
}
OPEN_PATHS = {"/pos/posLogin", "/pos/posLoginBySessionString"}


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        length = int(self.headers.get("Content-Length") or 0)
        text = self.rfile.read(length).decode("utf-8") if length else ""
        if self.path == "/security/ping":
            reply = ok("pong")
        elif self.path not in ROUTES:
            self.send_error(404)
            return
        else:
            req = json.loads(text) if text.strip() else {}
            with lock:
                if self.path not in OPEN_PATHS and req.get("ticket") not in tickets:
                    reply = fail("USER_EXPIRED", None, "USER_EXPIRED")
                else:
                    reply = ROUTES[self.path](req)
        body = json.dumps(reply, ensure_ascii=False).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, format, *args):
        pass


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8585
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    print("Ccard stand-in listening on 127.0.0.1:%d" % port, flush=True)
    server.serve_forever()
